/*
 * Easy Save serializer for QuestStatus: WriteObject stores taskId, isTraced and currentState under
 * their own names with explicit string, bool and int types, and ReadObject assigns them back by
 * name. The array type wraps the element serializer held in Instance.
 */
using UnityEngine;
using System;

namespace ES3Types
{
    /// <summary>
    /// 用来记录任务的进度
    /// </summary>
    [ES3Properties("taskId", "isTraced", "currentState")]
    public class ES3Type_QuestStatus : ES3ObjectType
    {
        public static ES3Type Instance = null;

        public ES3Type_QuestStatus() : base(typeof(QuestStatus)) { Instance = this; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (QuestStatus)obj;
            writer.WriteProperty("taskId", instance.taskId, ES3Type_string.Instance);
            writer.WriteProperty("isTraced", instance.isTraced, ES3Type_bool.Instance);
            writer.WriteProperty("currentState", instance.currentState, ES3Type_int.Instance);
        }

        /// <summary>
        /// Keys missing from the file leave the matching field as it was; if a key appears twice
        /// the later value wins, and currentState must have been saved as an int.
        /// </summary>
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (QuestStatus)obj;
            foreach (string propertyName in reader.Properties)
            {
                switch (propertyName)
                {
                    case "taskId":
                        instance.taskId = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "isTraced":
                        instance.isTraced = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "currentState":
                        instance.currentState = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    // Unknown keys are consumed with Skip so the remaining properties still load.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a QuestStatus with its parameterless constructor before filling it, so absent
        /// keys keep constructor defaults.
        /// </summary>
        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new QuestStatus();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }


    public class ES3Type_QuestStatusArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Requires ES3Type_QuestStatus to be constructed first, or the element serializer passed
        /// is null.
        /// </summary>
        public ES3Type_QuestStatusArray() : base(typeof(QuestStatus[]), ES3Type_QuestStatus.Instance)
        {
            Instance = this;
        }
    }
}
