/*
 * Sets up a modular character. ModelInfo groups the model's renderers by body part under the names
 * in fields, gives them one cloned material, and fills that material's color properties from the
 * fixed palettes in CharacterCreateDatas. OutlookSet builds one left/right/text control set per
 * entry of ModelInfo.fields, wires color-picker images to the current model's material, and
 * rotates the tagged view. PartInfoBase picks a random part from groups of candidates, and
 * PartStrcter bundles such groups with per-part settings. The order of ModelInfo.fields matters
 * both to Search and to the OutlookSet controls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Linq;
using System.Reflection;


/// <summary>
/// Each list holds the renderers of one body part's variants; for parts from HeadCoveringFoward
/// onward in fields, Search puts a null at index 0, so that slot shows no piece.
/// </summary>
public class ModelInfo : MonoBehaviour
{
    //1.头部
    //三角头
    public List<Renderer> Face;
    //齿轮眉
    public List<Renderer> EyeBrow;
    //面罩
    public List<Renderer> HeadCoveringFoward;
    //帽子
    public List<Renderer> Hat;
    //头发
    public List<Renderer> Hair;
    //头盔
    public List<Renderer> Helment;

    //2.躯干
    //背后装饰
    public List<Renderer> Back;
    //右肩
    public List<Renderer> RSoulder;
    //左肩
    public List<Renderer> LSoulder;
    //右肘
    public List<Renderer> RElbow;
    //左肘
    public List<Renderer> LElbow;
    //腰部装饰
    public List<Renderer> HipsItem;
    //右膝
    public List<Renderer> RKnee;
    //左膝
    public List<Renderer> LKnee;
    public List<Renderer> Extra;
    public List<Renderer> Torso; //腰部，跟Hips匹配。

    //4.四肢
    //右上大臂
    public List<Renderer> RArmUpper;
    //左上大臂
    public List<Renderer> LArmUpper;
    //右下大臂
    public List<Renderer> RArmLower;
    //左下大臂
    public List<Renderer> LArmLower;
    //左手
    public List<Renderer> LHand;
    //右手
    public List<Renderer> RHand;
    //胯部
    public List<Renderer> Hip;
    //左小腿
    public List<Renderer> LLeg;
    //右小腿
    public List<Renderer> RLeg;

    /// <summary>
    /// The clone made in ResetAllMats; color changes on it reach every renderer that was assigned
    /// it.
    /// </summary>
    public Material mat;
    /// <summary>
    /// Entries must match the public list fields by name, because Search and RandomAllAttribute
    /// look them up by reflection, and they must match child names under Modular_Characters and in
    /// the OutlookSet hierarchy. Indices 0 to 12, Face through Hip, are base parts, and from index
    /// 13, HeadCoveringFoward, on, Search adds an empty slot, so moving a name across that boundary
    /// changes whether its part can be hidden.
    /// </summary>
    public static string[] fields = new string[]
    {
        //头部
        "Face",//脸
        "EyeBrow",//浓眉
        
        //四肢
        "LLeg",
        "RLeg",
        "RArmUpper",//右上大臂
        "LArmUpper",//左上大臂
        "RArmLower",//右下大臂
        "LArmLower",//左下大臂
        
        "Hair",
        "Torso",
        "LHand",
        "RHand",
        "Hip",

        "HeadCoveringFoward",//面罩
        "Hat",//帽子
        "Helment",//头盔
        "Back",//背后装饰
        "RSoulder",
        "LSoulder",
        "RElbow",
        "LElbow",
        "HipsItem",
        "RKnee",
        "LKnee",
        "Extra"

    };
    /// <summary>
    /// Color property names of the shared material; RandomColor sets all of them except
    /// _Color_Scar.
    /// </summary>
    public static string[] colors = new string[]
    {
        "_Color_Primary",
        "_Color_Secondary",
        "_Color_Leather_Primary",
        "_Color_Metal_Primary",
        "_Color_Leather_Secondary",
        "_Color_Metal_Dark",
        "_Color_Metal_Secondary",
        "_Color_Hair",
        "_Color_Skin",
        "_Color_Stubble",
        "_Color_Scar",
        "_Color_BodyArt",  //文身
        "_Color_Eyes" //瞳色
    };

    /// <summary>
    /// Run from the component's context menu: for each name in fields, it finds the child
    /// Modular_Characters/&lt;name&gt;, gathers its renderers including inactive ones, and writes
    /// the list into the matching field by reflection. A missing child is skipped and leaves its
    /// field unchanged.
    /// </summary>
    [ContextMenu("SearchAllPart")]
    public void Search()
    {
        for (int i = 0; i < fields.Length; i++)
        {
            var field=typeof(ModelInfo).GetField(fields[i]);
            Debug.Log("Modular_Characters/"+fields[i]);
            var transform = this.transform.Find("Modular_Characters/"+fields[i]);
            if(transform==null) continue;
            var list = transform.GetComponentsInChildren<Renderer>(true).ToList();
            // Entries 13 and above get a leading null, so index 0 means no piece, and
            // SetRenderObgActive skips nulls; for example, Hat with three meshes becomes [null,
            // m1, m2, m3].
            if (i > 12)
            {
                list.Insert(0,null);
            }
            
            field.SetValue(this,list);
        }
    }

    private void Awake()
    {
        ResetAllMats();
    }

    /// <summary>
    /// Clones the first renderer's shared material and gives the clone to every renderer, inactive
    /// ones included, so later color changes apply to this model only and to all its parts at once.
    /// At least one renderer must exist under this object.
    /// </summary>
    public  void ResetAllMats()
    {
        var tranlist = transform.GetComponentsInChildren<Renderer>(true);
        mat = Instantiate(tranlist[0].sharedMaterial);
        foreach (var trans in tranlist)
        {
            trans.material = mat;
        }
    }

    public void RandomAllAttribute(CharacterCreateModule chardata)
    {
        var Str = Utility.GetStringNum(chardata.characterData.Name);
        var type = GetType();
        for (int i = 0; i <fields.Length; i++)
        {
            var fieldName = (type.GetField(fields[i]).Name);
            var value = Utility.GetStringNum(fieldName);
        }

    } 
    public void RandomColor()
    {
        // Draws one random color per property from its palette; eyes and body art share the
        // bodyArt palette, and metal dark is drawn from primary.
        var mat = this.mat;
        SetRandomColor("_Color_Primary", CharacterCreateDatas.primary, mat);
        SetRandomColor("_Color_Secondary", CharacterCreateDatas.secondary, mat);
        SetRandomColor("_Color_Leather_Primary",CharacterCreateDatas.leatherPrimary,mat);
        SetRandomColor("_Color_Leather_Secondary", CharacterCreateDatas.leatherSecondary, mat);
        SetRandomColor("_Color_Metal_Primary", CharacterCreateDatas.metalPrimary, mat);
        SetRandomColor("_Color_Metal_Secondary", CharacterCreateDatas.metalSecondary, mat);
        // Hair must be set before the stubble color, which is copied from it just below.
        SetRandomColor("_Color_Hair", CharacterCreateDatas.Hairs, mat);
        SetRandomColor("_Color_Skin", CharacterCreateDatas.Skins, mat);
        //胡须颜色
        mat.SetColor("_Color_Stubble", mat.GetColor("_Color_Hair"));

        SetRandomColor("_Color_Eyes", CharacterCreateDatas.bodyArt, mat);
        SetRandomColor("_Color_BodyArt", CharacterCreateDatas.bodyArt, mat);

        SetRandomColor("_Color_Metal_Dark", CharacterCreateDatas.primary, mat);

        // Puts the material back as shared on every renderer, inactive ones included, so all parts
        // show the new colors.
        var tranlist = transform.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < tranlist.Length; i++)
        {
            if (tranlist[i].GetComponent<Renderer>())
            {
                tranlist[i].GetComponent<Renderer>().sharedMaterial = mat;
            }
        }

    }
    void SetRandomColor(string propotyName, Color[] colors, Material mat)
    {
        // With int bounds Random.Range excludes the maximum, so any index from 0 to Length-1 can
        // be drawn; the palette must not be empty.
        Color c = colors[UnityEngine.Random.Range(0, colors.Length)];
        mat.SetColor(propotyName, c);
    }
}

/// <summary>
/// Controls for one part: its name from ModelInfo.fields, the left and right buttons, and the text
/// that shows its value.
/// </summary>
public class OutlookPropty
{
    public string ProptyName;
    public Button leftButton;
    public Button rightButton;
    public Text value;

    public OutlookPropty(string proptyName, Button leftButton, Button rightButton, Text value)
    {
        ProptyName = proptyName;
        this.leftButton = leftButton;
        this.rightButton = rightButton;
        this.value = value;
    }
}

public class OutlookSet : MonoBehaviour
{
    /// <summary>
    /// Invoked on every enable, so listeners can reset the screen each time it is shown.
    /// </summary>
    public UnityEvent ResetCallback;
    public List<OutlookPropty> buttons;

    /// <summary>
    /// Read by the color-picker handlers, so it must be set before any picker is clicked.
    /// </summary>
    private ModelInfo currentModel;
    private CharacterCreateModule currentData;
    public Image[] pickers;
    public ColorPick cp;
    public GameObject[] rotationBtns;

    GameObject colorSelect;
    Transform viewRoot;

    void OnEnable()
    {
        ResetCallback?.Invoke();
    }

    /// <summary>
    /// Toggles the variant at currentIndex and skips null entries, the empty slots Search inserts;
    /// currentIndex must lie within the list.
    /// </summary>
    void SetRenderObgActive(List<Renderer> render, int currentIndex, bool active)
    {
        var re = render[currentIndex];
        if (re != null)
        {
            re.gameObject.SetActive(active);
        }
    }

    public void SetModel(ModelInfo minfo, CharacterCreateModule currentData)
    {
    }

 

    /// <summary>
    /// Builds one OutlookPropty per ModelInfo.fields entry, in the same order, from a child named
    /// after the field that holds children named left, right and Text, so a control's index matches
    /// its index in fields.
    /// </summary>
    void Awake()
    {
        // The color selector is created once and hidden; each picker moves it under itself when
        // clicked.
        colorSelect = ResourceMgr.CreateUIPrefab("ColorSelect", this.transform);
        colorSelect.SetActive(false);
        buttons = new List<OutlookPropty>();
        for (var i = 0; i < ModelInfo.fields.Length; i++)
        {
            var s = ModelInfo.fields[i];
            var root = Utility.FindChild<Transform>(this.transform, s);
            buttons.Add(
                new OutlookPropty(
                    s,
                    Utility.FindChild<Button>(root, "left"),
                    Utility.FindChild<Button>(root, "right"),
                    Utility.FindChild<Text>(root, "Text")));
        }
        var tran_pickers = Utility.FindChild<Transform>(this.transform, "ColorPickers");
        pickers = tran_pickers.GetComponentsInChildren<Image>();
        foreach (var picker in pickers)
        {
            // Passes the picker's image and name to cp together with the current model's material,
            // then parks the selector on that picker and shows it.
            picker.gameObject.AddComponent<EventListener>().onClick += (PointerEventData e) =>
            {
                cp.SetColorImg(picker, picker.name, currentModel.mat);
                colorSelect.transform.SetParent(picker.transform);
                colorSelect.transform.localPosition = Vector3.zero;
                colorSelect.SetActive(true);
            };
        }

        viewRoot = GameObject.Find("ViewPort").transform;
        // Buttons 0 and 1 rotate the view by +5 and -5 degrees around Y when pressed.
        rotationBtns[0].AddComponent<EventListener>().OnPress.AddListener(() =>
        {
            RotationView(5);
        });
        rotationBtns[1].AddComponent<EventListener>().OnPress.AddListener(() =>
        {
            RotationView(-5);
        });
    }

    /// <summary>
    /// Finds the object tagged View on every call and adds angle to its Y Euler angle; for example,
    /// two calls with 5 starting from 0 leave it at 10.
    /// </summary>
    public void RotationView(float angle)
    {
        var view=GameObject.FindWithTag("View");
     
        view.transform.eulerAngles += new Vector3(0,angle, 0);
    }
}

/*
 *创建角色脚本 
 */
public class CharacterCreator : MonoBehaviour
{
    public GameObject female;
    public GameObject male;

    [ContextMenu("CreateFemale")]
    public void CreateFemale()
    {
        ResourceMgr.CreateObj(female);
    }

    [ContextMenu("CreateMale")]
    public void CreateMale()
    {
        ResourceMgr.CreateObj(male);
    }
}

/// <summary>
/// Palettes for RandomColor; each channel is a 0–255 value divided by 255 to give Unity's 0–1
/// range. leatherPrimary, leatherSecondary and metalDark hold the same nine entries as primary.
/// </summary>
public class CharacterCreateDatas
{

    [Header("齿轮颜色")]
    public static Color[] primary = new Color[]
    {
        new Color(73.0f/255,102.0f/255,126.0f/255),
        new Color(112.0f/255,50.0f/255,44.0f/255),
        new Color(90.0f/255,97f/255,69.0f/255),
        new Color(174.0f/255,112.0f/255,56.0f/255),
        new Color(110.0f/255,59.0f/255,69.0f/255),
        new Color(151.0f/255,126.0f/255,66f/255),
        new Color(123.0f/255,106.0f/255,90.0f/255),
        new Color(60.0f/255,60.0f/255,60.0f/255),
        new Color(59.0f/255,110.0f/255,106f/255),
    };
    public static Color[] secondary = new Color[]
    {
        new Color(179.0f/255,159.0f/255,119.0f/255),
        new Color(188/255.0f,188.0f/255,188.0f/255),
        new Color(42/255.0f,42.0f/255,42.0f/255),
        new Color(61.0f/255,64.0f/255,48.0f/255),
    };

    [Header("金属颜色")]
    public static Color[] metalPrimary = new Color[]
    {
        new Color(171.0f/255,171.0f/255,171.0f/255),
        new Color(142.0f/255,152.0f/255,163.0f/255),
        new Color(142.0f/255,159.0f/255,153.0f/255),
        new Color(161.0f/255,158.0f/255,142.0f/255),
        new Color(178.0f/255,166.0f/255,158.0f/255),
    };
    public static Color[] metalSecondary = new Color[]
    {
        new Color(100.0f/255,103.0f/255,105.0f/255),
        new Color(122.0f/255,132.0f/255,139.0f/255),
        new Color(96.0f/255,92.0f/255,86.0f/255),
        new Color(83.0f/255,96.0f/255,86.0f/255),
        new Color(102.0f/255,103.0f/255,91.0f/255)
    };

    [Header("皮革颜色")]
    public static Color[] leatherPrimary = new Color[]
    {
        new Color(73.0f/255,102.0f/255,126.0f/255),
        new Color(112.0f/255,50.0f/255,44.0f/255),
        new Color(90.0f/255,97f/255,69.0f/255),
        new Color(174.0f/255,112.0f/255,56.0f/255),
        new Color(110.0f/255,59.0f/255,69.0f/255),
        new Color(151.0f/255,126.0f/255,66f/255),
        new Color(123.0f/255,106.0f/255,90.0f/255),
        new Color(60.0f/255,60.0f/255,60.0f/255),
        new Color(59.0f/255,110.0f/255,106f/255),
    };
    public static Color[] leatherSecondary = new Color[]
    {
        new Color(73.0f/255,102.0f/255,126.0f/255),
        new Color(112.0f/255,50.0f/255,44.0f/255),
        new Color(90.0f/255,97f/255,69.0f/255),
        new Color(174.0f/255,112.0f/255,56.0f/255),
        new Color(110.0f/255,59.0f/255,69.0f/255),
        new Color(151.0f/255,126.0f/255,66f/255),
        new Color(123.0f/255,106.0f/255,90.0f/255),
        new Color(60.0f/255,60.0f/255,60.0f/255),
        new Color(59.0f/255,110.0f/255,106f/255),
    };
    [Header("皮肤颜色")]
    public static Color[] Skins = new Color[]
    {
        new Color(255/255.0f,204/255.0f,174/255.0f),
        new Color(209/255.0f,162/255.0f,117/255.0f),
        new Color(144/255.0f,104/255.0f,80/255.0f),
        new Color(245/255.0f,200/255.0f,186/255.0f),
    };
    [Header("头发颜色")]
    public static Color[] Hairs = new Color[]
    {
            new Color(79/255.0f,65/255.0f,45/255.0f),
            new Color(56/255.0f,56/255.0f,56/255.0f),
            new Color(212/255.0f,159/255.0f,92/255.0f),
            new Color(227/255.0f,199/255.0f,140/255.0f),
            new Color(204/255.0f,209/255.0f,206/255.0f),
            new Color(175/255.0f,102/255.0f,60/255.0f),
            new Color(139/255.0f,109/255.0f,55/255.0f),
            new Color(216/255.0f,119/255.0f,63/255.0f),
            new Color(79/255.0f,65/255.0f,45/255.0f),
            new Color(45/255.0f,43/255.0f,43/255.0f),
            new Color(98/255.0f,60/255.0f,13/255.0f),
            new Color(158/255.0f,158/255.0f,158/255.0f),
            new Color(158/255.0f,158/255.0f,158/255.0f),
            new Color(62/255.0f,52/255.0f,37/255.0f),
            new Color(45/255.0f,43/255.0f,43/255.0f),
            new Color(45/255.0f,43/255.0f,43/255.0f),
            new Color(249/255.0f,247/255.0f,244/255.0f),
            new Color(45/255.0f,43/255.0f,43/255.0f),
            new Color(229/255.0f,198/255.0f,158/255.0f)
    };

    [Header("涂装颜色")]
    public static Color[] bodyArt = new Color[]
    {
            Color.black,
             new Color(13.0f/255f,172.0f/255f,251.0f/255f),
            new Color(184.0f/255f,68.0f/255f,68f/255f),
            new Color(78.0f/255f,184.0f/255f,175.0f/255f),
            new Color(236.0f/255f,225.0f/255f,217.0f/255f),
            new Color(79.0f/255f,180.0f/255f,80.0f/255f),
            new Color(135.0f/255f,79.0f/255f,165.0f/255f),
            new Color(221.0f/255f,198.0f/255f,65.0f/255f),
            new Color(61.0f/255f,117.0f/255f,208.0f/255f)
    };


    public static Color[] metalDark = new Color[]
    {
        new Color(73.0f/255,102.0f/255,126.0f/255),
        new Color(112.0f/255,50.0f/255,44.0f/255),
        new Color(90.0f/255,97f/255,69.0f/255),
        new Color(174.0f/255,112.0f/255,56.0f/255),
        new Color(110.0f/255,59.0f/255,69.0f/255),
        new Color(151.0f/255,126.0f/255,66f/255),
        new Color(123.0f/255,106.0f/255,90.0f/255),
        new Color(60.0f/255,60.0f/255,60.0f/255),
        new Color(59.0f/255,110.0f/255,106f/255),
    };

}
/// <summary>
/// Candidate parts in groups; a random pick first chooses a group with roughly equal odds, then a
/// member of that group uniformly.
/// </summary>
[System.Serializable]
public class PartInfoBase
{
    [SerializeField]
    public List<List<GameObject>> parts;

    public PartInfoBase()
    {
        parts = new List<List<GameObject>>();
    }

    public GameObject GetRandom()
    {
        // Only the group list and the first group are checked; in either empty case the result is
        // null.
        if (parts.Count == 0 || parts[0].Count == 0)
        {
            return null;
        }

        // Both bounds are ints, so ran is a whole number from 0 to 99.
        float ran = UnityEngine.Random.Range(0, 100);
        // This is integer division: with 3 groups, section is 33, so the groups cover 0–32, 33–65
        // and 66–98.
        float section = 100 / parts.Count;
        int i = 0;
        for (;
            !(ran >= i * section && ran < (i + 1) * section);
            i++)
        {
        }
        // A value past the last band, such as ran 99 with 3 groups, runs i up to 3 and is clamped
        // to the last group, which gets slightly higher odds.
        if (i >= parts.Count)
        {
            i = parts.Count - 1;
        }
        return parts[i][UnityEngine.Random.Range(0, parts[i].Count)];
    }

    /// <summary>
    /// Makes the same group choice as GetRandom but returns only the member index inside that
    /// group, not the group, or -1 when the input is empty.
    /// </summary>
    public int GetRandomIndex()
    {
        if (parts.Count == 0 || parts[0].Count == 0)
        {
            return -1;
        }

        float ran = UnityEngine.Random.Range(0, 100);
        var section = 100 / parts.Count;
        int i = 0;
        for (; !(ran >= i * section &&
                 ran < (i + 1) * section); i++)
        {
        }
        if (i >= parts.Count)
        {
            i = parts.Count - 1;
        }

        return UnityEngine.Random.Range(0, parts[i].Count);
    }
}

[System.Serializable]
public class PartStrcter
{
    public string partName;

    [SerializeField]
    public PartInfoBase parts;
    public PartMark partMark;
    public bool muti;
    public float pecent = 0.5f;
}
