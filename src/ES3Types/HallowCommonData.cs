/*
 * Easy Save serializer for HallowMapSave: WriteObject stores mapName as a string and saves as an
 * object, and ReadObject assigns them back by key, skipping unknown keys. ReadObject<T>(reader)
 * creates a new HallowMapSave and fills it, and the array type wraps the element serializer in
 * Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ES3Types
{
    [ES3Properties(
        "mapName",
        "saves")]
    public class ES3Type_HallowMapSave : ES3ObjectType
    {
        public static ES3Type Instance = null;

        public ES3Type_HallowMapSave() : base(typeof(HallowMapSave)) { Instance = this; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (HallowMapSave)obj;
            writer.WriteProperty("mapName", instance.mapName, ES3Type_string.Instance);
            writer.WriteProperty("saves", instance.saves);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (HallowMapSave)obj;
            foreach (string propertyName in reader.Properties)
            {
                switch (propertyName)
                {
                    case "mapName":
                        instance.mapName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "saves":
                        // saves is keyed by HallowDepthNodeInfo objects rebuilt from the file, so
                        // lookups on the loaded dictionary depend on how that type compares keys.
                        instance.saves = reader.Read<System.Collections.Generic.Dictionary<HallowDepthNodeInfo, HallowDepthConfig>>();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new HallowMapSave();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3Type_HallowMapSaveArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Needs ES3Type_HallowMapSave constructed first; otherwise a null element serializer is
        /// passed to the base.
        /// </summary>
        public ES3Type_HallowMapSaveArray() : base(typeof(HallowMapSave[]), ES3Type_HallowMapSave.Instance)
        {
            Instance = this;
        }
    }
}
