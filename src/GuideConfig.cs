/*
 * One row of the guide table: a guide's title, type, the systems it is shown for, and an ordered
 * list of text and image entries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 引导读表类
/// </summary>
public class GuideConfig
{
    public enum GuideType
    {
        系统引导=0,
        名词=1
    }

    public int id;//编号
    public string icon;//图片

    public string title;//标题名
    public int titleId;//标题名

    public GuideType guideType;//引导类型
    public SystemType guideShowSystem;

    public SystemType guideShowSystem2;

    public int showIndex;


    public bool showGuideSprite = false;


    public class GuideInfo
    {
        public string sprite;

        public string content;

        public int contentId;

        /// <summary>
        /// GuideSystemPage applies this value as the image's size, not its position.
        /// </summary>
        public Vector3 offset;

    }
    public List<GuideInfo> imgs = new List<GuideInfo>();
}
