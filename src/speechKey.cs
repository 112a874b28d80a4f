/*
 * Turns spoken phrases into game actions. Start collects one configured phrase per speech id, adds
 * the player's custom phrases saved with Easy Save 3, and builds a phrase-to-id map from them. It
 * then starts a Windows KeywordRecognizer on those phrases. A recognized phrase is mapped back to
 * its id, and that entry either runs its Lua function against the current battle or broadcasts its
 * commands. OnDestroy disposes the recognizer and empties the map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Windows.Speech;
using static VoiceInCanvas;

public class speechKey : MonoBehaviour
{
    //语音字典
    public Dictionary<int, List<string>> SpeechInfos = new Dictionary<int, List<string>>();

    //指令和技能id的对应
    public Dictionary<string, int> instrctions = new Dictionary<string, int>();
    //短语识别器
    private PhraseRecognizer m_PhraseRecognizer;
    /// <summary>
    /// 识别置信度
    /// </summary>
    public ConfidenceLevel m_confidenceLevel = ConfidenceLevel.Medium;
    private void Start()
    {
        SpeechInfos.Clear();
        foreach (var item in ConfigInfo.Speaks)
        {
            // Only the first config entry for an id adds its cnkey; later entries with the same id
            // are skipped.
            if (!SpeechInfos.ContainsKey(item.id))
            {
                SpeechInfos.Add(item.id, new List<string>());
                SpeechInfos[item.id].Add(item.cnkey);
            }
        }
        // With no configured ids no recognizer is created, which is why OnDestroy checks it for
        // null.
        if (SpeechInfos.Count==0)
        {
            return;
        }
        //如果识别器为空
        if (m_PhraseRecognizer == null)
        {
            try
            {
                // Saved custom phrases are merged only for ids that exist in the config, and empty
                // strings are dropped. A missing or unreadable save file lands in the catch, so
                // only the configured phrases remain.
                Dictionary<int, CustomerIns> dic =
                    ES3.Load<Dictionary<int, CustomerIns>>(AppConst.speakSaveDic, AppConst.speakPath + "/speak.es3");
                foreach (var item in dic)
                {
                    if (SpeechInfos.ContainsKey(item.Key))
                    {
                        foreach (var item2 in item.Value.ins)
                        {
                            if (!string.IsNullOrEmpty(item2))
                            {
                                SpeechInfos[item.Key].Add(item2);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                Debug.LogError("不存在自定义语音控制");
            }

            instrctions.Clear();
            foreach (var item in SpeechInfos)
            {
                foreach (var item2 in item.Value)
                {
                    // A phrase shared by two ids keeps the id met first, so each phrase triggers
                    // exactly one entry.
                    if (!instrctions.ContainsKey(item2))
                    {
                        instrctions.Add(item2, item.Key);
                    }
                }
            }
            m_PhraseRecognizer = new KeywordRecognizer(instrctions.Keys.ToArray(), m_confidenceLevel);
            m_PhraseRecognizer.OnPhraseRecognized += M_PhraseRecognizer_OnPhraseRecognized;
            m_PhraseRecognizer.Start();
            Debug.Log("创建识别器成功");
        }
    }
    /// <summary>
    /// 识别方法
    /// </summary>
    /// <param name="args"></param>
    private void M_PhraseRecognizer_OnPhraseRecognized(PhraseRecognizedEventArgs args)
    {
        Debug.LogError(args.text);
        SpeechRecognition(args.text);
    }
    /// <summary>
    /// 防止有两个或多个真正的关键词识别器，存在时出现冲突（例如："你好娃娃""告诉我你好" ）
    /// </summary>
    private void OnDestroy()
    {
        if (m_PhraseRecognizer != null)
        {
            m_PhraseRecognizer.Dispose();
        }
        instrctions.Clear();
    }
    private void SpeechRecognition(string key)
    {
        //如果字典包含语音
        if (instrctions.ContainsKey(key))
        {
            int id = instrctions[key];
            // ConfigInfo.Speaks is indexed by the same id the phrase was registered under.
            SendCommmandAndDoLuaInstructions(ConfigInfo.Speaks[id]);
            
        }
    }


    /// <summary>
    /// 根据语音信息发送信息并执行lua指令
    /// </summary>
    /// <param name="speechInfo">语音信息</param>
    private void SendCommmandAndDoLuaInstructions(SpeechInfo speechInfo)
    {
        //如果需要执行lua脚本方法
        if (!string.IsNullOrEmpty(speechInfo.luaFuc))
        {
            try {
                // Lua actions are skipped once the battle is over. The function receives the
                // current controlled player's Value and the battle instance, and any failure is
                // only logged.
                if (!MonoSingleton<SimBattle>.Instance.gameIsFinish)
                {
                    LuaSumlator.DoFunc(speechInfo.luaFuc,
                    new object[] { MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value, MonoSingleton<SimBattle>.Instance });
                }
                
            }catch (System.Exception e)
            {
                Debug.LogError("Lua command no exists"+speechInfo.luaFuc+" "+e);
            }
        }
        else
        {
            //发送命令
            
            FacadeMgr.BoardMessage(speechInfo.Commands, this);
        }
    }
}
