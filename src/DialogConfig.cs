/*
 * Dialog and message entries, loaded on demand from an ES3 save into a static dictionary keyed by
 * id. Both GetDialog and GuideTips load the table when it is empty, and image guide tips are kept
 * as a separate filtered list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Linq;
using MiniExcelLibs;
using F8Framework.Core;

public class DialogConfig
{
    public static Dictionary<int, DialogConfig> messages = new Dictionary<int, DialogConfig>();
    public int id;
    public string message;
    /// <summary>
    /// The text is localized by the entry's own id, not taken from the message field.
    /// </summary>
    public string Message => Localization.Get(id);
    public DialogType category;
    public string eventName;
    public MessageContentType contentType;
    public string iconPath;

    static List<DialogConfig> guideTips;
    public static List<DialogConfig> GuideTips
    {
        get
        {
            // The list is built only once here; GetDialog also rebuilds it whenever GetDialog
            // reloads the table.
            if (guideTips == null)
            {
                if (DialogConfig.messages.Count == 0)
                {
                    DialogConfig.messages = ES3.Load<Dictionary<int, DialogConfig>>(AppConst.messageDic, AppConst.MessageSave);
                }
                guideTips = DialogConfig.messages.Values.Where(x => x.category == DialogType.ImageGuideTip).ToList();
            }
            return guideTips;
        }
    }

    public static DialogConfig GetDialog(int id)
    {
        if (DialogConfig.messages.Count == 0)
        {
            DialogConfig.messages = ES3.Load<Dictionary<int, DialogConfig>>(AppConst.messageDic, AppConst.MessageSave);
            guideTips = DialogConfig.messages.Values.Where(x => x.category == DialogType.ImageGuideTip).ToList();
        }

        return DialogConfig.messages[id];
    }
}
