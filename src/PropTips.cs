/*
 * The prop tip window on the "TipSystems/Tips" view; Instance is the live one. It shows on
 * TipObjEnter(data, position, ...) when the data is a PropConfig or an EquipData: the name in its
 * quality colour, the description and, for recovery props, what they restore; any other data or
 * TipObjExit hides it. regexMatchs caches the recovery texts per prop id and is cleared when the
 * localization is reloaded.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PropTips : MonoBehaviour
{
    public static PropTips Instance { get; private set; }
    public static Dictionary<string, string> regexMatchs = new Dictionary<string, string>();

    public Text content;

    void Awake()
    {
        Instance = this;
        FacadeMgr.AddMessage(Commands.TipObjEnter, this, OnTipObjEnter);
        FacadeMgr.AddMessage(Commands.TipObjExit, this, OnTipObjExit);
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (ReferenceEquals(Instance, this)) Instance = null;
        FacadeMgr.RemoveMessage(Commands.TipObjEnter, this);
        FacadeMgr.RemoveMessage(Commands.TipObjExit, this);
    }

    public static void GetRecoveryDes(PropConfig pc, StringBuilder sb)
    {
        if (pc == null || !pc.isRecovery || pc.att == null) return;
        if (!regexMatchs.TryGetValue(pc.Id, out var text))
        {
            text = StringMgr.GetAttributeString(pc.att).TrimStart();
            regexMatchs[pc.Id] = text;
        }
        sb.Append(text);
    }

    void OnTipObjEnter(params object[] parms)
    {
        var pc = parms.Length > 0 ? parms[0] as PropConfig ?? (parms[0] as EquipData)?.GetProp() : null;
        if (pc == null)
        {
            gameObject.SetActive(false);
            return;
        }
        var sb = new StringBuilder();
        sb.AppendLine($"<color=#{ColorMgr.GetPropQualityHex(pc.quality)}>{pc.ShowName}</color>");
        sb.AppendLine(pc.des);
        GetRecoveryDes(pc, sb);
        if (content != null) content.text = sb.ToString();
        if (parms.Length > 1 && parms[1] is Vector2 p2) transform.position = p2;
        else if (parms.Length > 1 && parms[1] is Vector3 p3) transform.position = p3;
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    void OnTipObjExit(params object[] parms)
    {
        gameObject.SetActive(false);
    }
}
