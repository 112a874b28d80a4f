/*
 * A role behaviour entry from config, with its name and description localized from Localization
 * ids and its attribute bonuses held in atts. GetDes turns an entry into display text, and
 * GetBehaviour fetches an entry from the shared ConfigInfo table by id.
 */
using System.Text;
using UnityEngine;

public class BehaviourConfig
{
    public string Des
    {
        get { return Localization.Get(desciptionId); }
    }
    public string showname
    {
        get { return Localization.Get(nameId); }
    }

    public int nameId;
    public int desciptionId;
    public bool initBehaviours = false;
    public RoleBehaviourType roleBehaviourType;
    public int id;
    public string name;
    public Attribtues atts;
    public GameTypes.QualityType quality;
    public string iconpath;
    public bool attackBehaviour = false;
    public string des;
    public string specialSkill;
    public int costAp;
    public bool showinCreate = false;
    public BehaviourCreateType createType = BehaviourCreateType.Normal;
    /// <summary>
    /// The first line is built by StringMgr.GetAttributeString from atts, with the name colored by
    /// quality through format string 90404 as the title; the second line is the description.
    /// </summary>
    public string GetDes()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(StringMgr.GetAttributeString(atts, string.Format(Localization.Get(90404), ColorMgr.GetPropQualityHex(quality), showname)));
        sb.AppendLine(Des);
        return sb.ToString();
    }

    public Sprite GetSpriteIcon()
    {
        return ResourceMgr.LoadSprite(iconpath);
    }

    /// <summary>
    /// The constructor creates atts, so an entry built in code has an attribute object ready to
    /// fill.
    /// </summary>
    public BehaviourConfig()
    {
        atts = new Attribtues();
    }
    public static BehaviourConfig GetBehaviour(int id)
    {
        return ConfigInfo.Instance.Behaviours[id];
    }

    public BehaviourActionType BehaviourActionType;
    public enum BehaviourCreateType
    {
        Normal,
        SpeicalName,
    }


}
