/*
 * Converts a CardPlayerSave, made of a player name and a string-keyed map of integers, to and from
 * Easy Save 3 data. The array type reuses the element serializer through the static Instance
 * field.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
    [ES3Properties(new string[]{"playerName", "ownerCard"})]
    public class ES3Type_CardPlayerSave : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3Type_CardPlayerSave() : base(typeof(CardPlayerSave)){ Instance = this; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (CardPlayerSave)obj;
            
            writer.WriteProperty("playerName", instance.playerName, ES3Type_string.Instance);
            // The Dictionary<string, int> is written without a type argument, so Easy Save picks
            // its serializer from the dictionary type.
            writer.WriteProperty("ownerCard", instance.ownerCard);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (CardPlayerSave)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "playerName":
                        instance.playerName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "ownerCard":
                        instance.ownerCard = reader.Read<System.Collections.Generic.Dictionary<System.String, System.Int32>>();
                        break;
                    default:
                        // Unrecognised keys are skipped, and missing keys leave a new
                        // CardPlayerSave's constructor values untouched.
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new CardPlayerSave();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3Type_CardPlayerSaveArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Depends on ES3Type_CardPlayerSave having been constructed first, because its Instance is
        /// read here.
        /// </summary>
        public ES3Type_CardPlayerSaveArray() : base(typeof(CardPlayerSave[]), ES3Type_CardPlayerSave.Instance)
        {
            Instance = this;
        }
    }
}
