/*
 * Editor for per-phrase voice instructions. A lazily created singleton canvas builds one VoiceItem
 * row per configured speech entry and pairs each row with a CustomerIns holding its instruction
 * strings. The id-to-CustomerIns dictionary is persisted with ES3. Open rebuilds the pairing and
 * refreshes the rows. SaveAnClose pulls each row's edited text back into the dictionary, saves it,
 * hides the canvas and broadcasts ReVoice. Rows show their instructions joined with '+', and edits
 * are split on '+' again.
 */
using CatDarkGame.GpUI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class VoiceInCanvas : MonoBehaviour
{
    static VoiceInCanvas instance;

    /// <summary>
    /// Created from a prefab on first access and left inactive until Open is called.
    /// </summary>
    public static VoiceInCanvas Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ResourceMgr.CreateUIPrefab("Voice/VoiceInCanvas").GetComponent<VoiceInCanvas>();
                instance.gameObject.SetActive(false);
            }
            return instance;
        }
    }

    public GameObject itemPre;
    public Transform layout;
    Dictionary<int, VoiceItem> _items = new Dictionary<int, VoiceItem>();
    Dictionary<int, CustomerIns> cins = new Dictionary<int, CustomerIns>();

    public void Init()
    {
        foreach (var item in ConfigInfo.Speaks)
        {
            var key = item.id;
            // Rows are keyed by speech id and created only once, so repeated Open calls reuse
            // them; a duplicate id in the config gets a single row.
            if (!_items.ContainsKey(key))
            {
                var v = ResourceMgr.CreateUIPrefab(itemPre, layout).GetComponent<VoiceItem>();
                _items.Add(key, v);
                v.SetData(item);
            }
            
        }

        // Both branches add an empty CustomerIns for every speech id missing from cins, then
        // attach each entry to its row. After a successful load, saved ids keep their stored
        // strings.
        if (LoadInstructinos())
        {
            foreach (var item in ConfigInfo.Speaks)
            {
                var cu = new CustomerIns();
                cu.index = item.id;
                cu.ins = new List<string>();
                if(!cins.ContainsKey(cu.index))
                cins.Add(cu.index, cu);
            }
            foreach (var item in cins)
            {
                if (_items.ContainsKey(item.Key))
                {
                    _items[item.Key].cuins = item.Value;
                }
            }
        } else
        {
            foreach (var item in ConfigInfo.Speaks)
            {
                var cu = new CustomerIns();
                cu.index = item.id;
                cu.ins = new List<string>();
                if(!cins.ContainsKey(cu.index))
                cins.Add(cu.index, cu);
            }
            foreach (var item in cins)
            {
                if (_items.ContainsKey(item.Key))
                {
                    _items[item.Key].cuins = item.Value;
                }
            }
        }

       

    }


    void Refresh()
    {
        foreach (var item in _items)
        {
            item.Value.Refresh();
        }
    }

    

    public class CustomerIns
    {
        public int index;
        public List<string> ins = new List<string>();
    }

    public bool LoadInstructinos()
    {
        try
        {
            // Replaces the whole dictionary with the saved one. Any exception from the load is
            // reported as false and leaves cins as it was.
            cins = ES3.Load<Dictionary<int, CustomerIns>>(AppConst.speakSaveDic, AppConst.speakPath +"/speak.es3");
            return true;
        }
        
        catch(System.Exception )
        {
            Debug.LogError("不存在自定义语音控制");
            return false;
        }
       
    }

    public void SaveInstructions()
    {
        // An empty dictionary is not written, so the file keeps its previous contents.
        if(cins.Count!=0)
        {
            ES3.Save<Dictionary<int, CustomerIns>>(AppConst.speakSaveDic, cins, AppConst.speakPath + "/speak.es3");
        }


        
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        Init();
        Refresh();
    }

    public void SaveToInstrction()
    {
        foreach (var item in _items)
        {
            if(cins.ContainsKey(item.Key))
            {
                 // The row returns the CustomerIns object attached to it in Init, updated in
                 // place, so this stores the same reference.
                 cins[item.Key] = item.Value.GetIns();
            }
        }

        SaveInstructions();
    }

    public void SaveAnClose()
    {
        SaveToInstrction();
        Close();
        FacadeMgr.BoardMessage(Commands.ReVoice, this);
    }


}

public class VoiceItem : MonoBehaviour
{

    public SpeechInfo currentSpeechInfo;
    public Text title;
    public InputField instruction;
    public VoiceInCanvas.CustomerIns cuins;

    public void SetData(SpeechInfo speechInfo)
    {
        currentSpeechInfo = speechInfo;
        Refresh();
        gameObject.SetActive(true);
    }

    public void SetCuin(VoiceInCanvas.CustomerIns ins)
    {
        cuins = ins;
    }


    public VoiceInCanvas.CustomerIns GetIns()
    {
        // Text "a+b" becomes the list [a, b]; text without '+' becomes a one-element list holding
        // the whole text.
        if (instruction.text.Contains("+"))
        {
            string[] ins = instruction.text.Split('+');

            cuins.ins = ins.ToList();
        }
        else
        {
            cuins.ins.Clear();
            cuins.ins.Add(instruction.text);
        }

        return cuins;
    }

    public void Refresh()
    {
        title.text = currentSpeechInfo.keyname;
        // SetData calls this before Init attaches a CustomerIns, so the input text is left
        // untouched in that case.
        if(cuins!=null)
        instruction.text = string.Join("+", cuins.ins);
    }
   
}
