/*
 * Easy Save type for GameTypes that writes no members and, on load, skips every saved property, so
 * a loaded GameTypes keeps whatever its parameterless constructor set. The array type reuses the
 * element type's Instance.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[ES3PropertiesAttribute()]
	public class ES3Type_GameTypes : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3Type_GameTypes() : base(typeof(GameTypes)){ Instance = this; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (GameTypes)obj;
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (GameTypes)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch (propertyName)
				{
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new GameTypes();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

    public class ES3Type_GameTypesArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3Type_GameTypes.Instance must already be set when this runs, or the element serializer
		/// passed to the base is null.
		/// </summary>
		public ES3Type_GameTypesArray() : base(typeof(GameTypes[]), ES3Type_GameTypes.Instance)
		{
			Instance = this;
		}
	}
}
