/*
 * Builds a random character look from child objects and can then strip it down to the chosen
 * pieces. InitParts walks the two root transforms and records each slot's variants, with leg
 * variants kept in two parallel lists. InitView hides every recorded piece, RandomPart enables one
 * variant per slot plus one leg pair, and RandomColor rolls palette colours into a private
 * material copy shared by every child renderer. Awake runs that sequence. With autoInit set, it
 * then destroys every inactive object so only the chosen meshes survive.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;




public class CharacterModelInfo : MonoBehaviour
{
    //基础模型
    [Header("身体部件")]
    public List<PartStrcter> parts;

    public Transform allGenderParts;

    public Transform allSexParts;

    /// <summary>
    /// Leg variants are kept out of parts in two flat lists so that one shared index picks a left
    /// leg and a right leg together.
    /// </summary>
    public List<GameObject> leftLeg;

    public List<GameObject> rightLeg;

    /// <summary>
    /// Pieces enabled by the last RandomPart call.
    /// </summary>
    public List<GameObject> currentParts;

    public bool EditorMode;
    //材质球
    [Header("材质")]
    public Material mat;

    public bool autoInit;

    /// <summary>
    /// Per-instance copy of mat, made on the first RandomColor call, so colour changes never touch
    /// the shared asset.
    /// </summary>
    public Material clonedMat;


   
    /// <summary>
    /// Each child of part is one variant. A child with no children is a single-object variant
    /// collected in parts[0]. A child with children is a multi-object variant and gets its own list
    /// of those grandchildren. muti is overwritten for every child, so it ends up describing only
    /// the last child processed.
    /// </summary>
    void AddParts(Transform part, PartMark mark)
    {

        var p = new PartStrcter();

        p.partName = part.name;

        p.partMark = mark;

        p.parts = new PartInfoBase();


        // Hair slots get pecent 1 and Extra slots get 0; other slots keep whatever default
        // PartStrcter gives.
        if (p.partName.Contains("Hair"))
        {
            p.pecent = 1;
        }
        if (p.partName.Contains("Extra"))
        {
            p.pecent = 0;
        }
        foreach (Transform c in part)
        {

            if (c.childCount == 0)
            {
                if (p.parts.parts.Count == 0)
                {
                    p.parts.parts.Add(new List<GameObject>());
                }
                p.muti = false;
                // Leg variants go to the shared leg lists instead, so a leg slot's entry holds
                // only one empty list.
                if (part.name.Contains("Leg_Right"))
                {
                    rightLeg.Add(c.gameObject);
                }
                else if (part.name.Contains("Leg_Left"))
                {
                    leftLeg.Add(c.gameObject);
                }
                else
                {
                    p.parts.parts[0].Add(c.gameObject);
                }
                continue;
            }
            p.muti = true;
            p.parts.parts.Add(new List<GameObject>());
            foreach (Transform t in c)
            {
                p.parts.parts.Last().Add(t.gameObject);
            }
        }


        parts.Add(p);
    }

    [ContextMenu("Init")]
    public void InitParts()
    {
        // Lists are rebuilt from scratch so that repeated calls do not duplicate entries.
        currentParts = new List<GameObject>();
        parts.Clear();
        leftLeg = new List<GameObject>();
        rightLeg = new List<GameObject>();
        leftLeg.Clear();
        rightLeg.Clear();
        foreach (var p in allSexParts)
        {
            AddParts(p as Transform, PartMark.Required);
        }


        foreach (var p in allGenderParts)
        {
            AddParts(p as Transform, PartMark.Optional);
        }
    }

    [ContextMenu("InitView")]
    public void InitView()
    {
        // Hides every variant so RandomPart only has to enable its picks; without this, pieces
        // from an earlier roll stay visible.
        foreach (var parts in parts)
        {
            if (parts.parts.parts == null || parts.parts.parts.Count == 0)
            {
                continue;
            }
            if (!parts.muti)
            {
                parts.parts.parts[0].ForEach(v => v.SetActive(false));
            }
            else
            {
                for (int i = 0; i < parts.parts.parts.Count; i++)
                {
                    for (int c = 0; c < parts.parts.parts[i].Count; c++)
                    {
                        parts.parts.parts[i][c].SetActive(false);
                    }
                }
            }
        }
        leftLeg.ForEach(v => v.SetActive(false));
        rightLeg.ForEach(v => v.SetActive(false));
    }



    [ContextMenu("随机相貌")]
    public void RandomPart()
    {
        currentParts.Clear();
        foreach (var p in parts)
        {
            // Required slots always get a piece; an Optional slot is left empty when
            // Utility.Roll(1 - pecent) returns true.
            if (p.partMark == PartMark.Optional &&
                Utility.Roll(1 - p.pecent))
            {
                continue;
            }

            var part = p.parts.GetRandom();
            if (part != null)
            {
                part.SetActive(true);
                currentParts.Add(part);
            }
        }


        // One index drives both leg lists, so rightLeg needs at least as many entries as leftLeg,
        // and leftLeg must not be empty or the indexing throws.
        var legIndex = UnityEngine.Random.Range(0, leftLeg.Count);
        leftLeg[legIndex].SetActive(true);
        rightLeg[legIndex].SetActive(true);
    }

    [ContextMenu("RandomColor")]
    public void RandomColor()
    {

        if (clonedMat == null)
        {
            clonedMat = Instantiate(mat);
        }
        SetRandomColor("_Color_Primary", CharacterCreateDatas.primary, clonedMat);
        SetRandomColor("_Color_Secondary", CharacterCreateDatas.secondary, clonedMat);
        SetRandomColor("_Color_Leather_Primary", CharacterCreateDatas.leatherPrimary, clonedMat);
        SetRandomColor("_Color_Leather_Secondary", CharacterCreateDatas.leatherSecondary, clonedMat);
        SetRandomColor("_Color_Metal_Primary", CharacterCreateDatas.metalPrimary, clonedMat);
        SetRandomColor("_Color_Metal_Secondary", CharacterCreateDatas.metalSecondary, clonedMat);
        SetRandomColor("_Color_Hair", CharacterCreateDatas.Hairs, clonedMat);
        SetRandomColor("_Color_Skin", CharacterCreateDatas.Skins, clonedMat);
        // Stubble copies the colour just rolled for hair, so this line must stay after the
        // _Color_Hair roll.
        clonedMat.SetColor("_Color_Stubble", clonedMat.GetColor("_Color_Hair"));
        SetRandomColor("_Color_Eyes", CharacterCreateDatas.bodyArt, clonedMat);
        SetRandomColor("_Color_BodyArt", CharacterCreateDatas.bodyArt, clonedMat);
        SetRandomColor("_Color_Metal_Dark", CharacterCreateDatas.primary, clonedMat);


        // The true argument includes inactive children, so hidden variants also get the clone and
        // match the colours if they are enabled later.
        var childs = this.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i].GetComponent<Renderer>())
            {
                childs[i].GetComponent<Renderer>().sharedMaterial = clonedMat;
            }
        }
    }


    /// <summary>
    /// Picks uniformly from colors; an empty array gives index 0 and the lookup throws.
    /// </summary>
    void SetRandomColor(string propotyName, Color[] colors, Material mat)
    {
        var color2 = colors[UnityEngine.Random.Range(0, colors.Length)];
        mat.SetColor(propotyName, color2);
    }

    void Awake()
    {
        ShowPlayer();

        // Bakes the rolled look: inactive objects are destroyed, skinned meshes move under a new
        // "meshs" child, and the component removes itself.
        if (autoInit)
        {
            var meshs = new GameObject("meshs");
            meshs.transform.SetParent(transform, false);
            var childs = this.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < childs.Length; i++)
            {
                if (!childs[i].gameObject.activeSelf)
                {
                    Destroy(childs[i].gameObject);
                    continue;
                }

                // Meshes are moved out before "Modular_Characters" is destroyed, so any that sat
                // under it survive.
                if (childs[i].GetComponent<SkinnedMeshRenderer>())
                {
                    childs[i].SetParent(meshs.transform);
                }
            }

            var model = Utility.FindChild<Transform>(transform, "Modular_Characters");
            if (model != null)
            {
                Destroy(model.gameObject);
            }
            Destroy(this);
        }
    }

    void ShowPlayer()
    {
        // Order matters: slots are recorded, everything is hidden, the picks are enabled, and then
        // the material is tinted.
        InitParts();
       
        InitView();
        RandomPart();
       
        RandomColor();

    }
    /// <summary>
    /// Like the autoInit bake but without moving meshes: it drops unused variants, puts the
    /// hierarchy on the "Player" layer and removes this component.
    /// </summary>
    void ShowOutPut()
    {
        var childs = this.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < childs.Length; i++)
        {
            if (!childs[i].gameObject.activeSelf)
            {
                Destroy(childs[i].gameObject);
            }
        }
        Utility.SetLayerWithChildren(this.gameObject, LayerMask.NameToLayer("Player"));
        Destroy(this);
    }

    /// <summary>
    /// Immediate-mode buttons, redrawn on every GUI event.
    /// </summary>
    public void OnGUI()
    {
        if (GUILayout.Button("Show"))
        {
            ShowPlayer();
        }
        if (GUILayout.Button("Color"))
        {
            RandomColor();
        }
        if (GUILayout.Button("OutPut"))
        {
            ShowOutPut();
        }
    }
}
