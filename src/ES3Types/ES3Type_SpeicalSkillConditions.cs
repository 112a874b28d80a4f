/*
 * Easy Save reader and writer for CharacterData.SpeicalSkillConditions: WriteObject stores four
 * fields under fixed names with explicit string, int and bool types, and ReadObject matches those
 * names back onto a fresh or given object, skipping anything else. The array type wraps the
 * element serializer held in Instance.
 */
using ES3Internal;
using System;
using UnityEngine;

namespace ES3Types
{
	[ES3Properties("triggerCondition", "skillName", "level", "canUse")]
	public class ES3Type_SpeicalSkillConditions : ES3ObjectType
	{
		public static ES3Type Instance = null;

		/// <summary>
		/// Each construction overwrites the static Instance, which the array type below reads in
		/// its own constructor.
		/// </summary>
		public ES3Type_SpeicalSkillConditions() : base(typeof(CharacterData.SpeicalSkillConditions)){Instance = this;}

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (CharacterData.SpeicalSkillConditions)obj;
			writer.WriteProperty("triggerCondition", instance.triggerCondition, ES3Type_string.Instance);
			writer.WriteProperty("skillName", instance.skillName, ES3Type_string.Instance);
			writer.WriteProperty("level", instance.level, ES3Type_int.Instance);
			writer.WriteProperty("canUse", instance.canUse, ES3Type_bool.Instance);
		}

		/// <summary>
		/// Fields missing from the save keep their current values; if a name appears twice, the
		/// later value wins.
		/// </summary>
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (CharacterData.SpeicalSkillConditions)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "triggerCondition":
						instance.triggerCondition = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "skillName":
						instance.skillName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "level":
						instance.level = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "canUse":
						instance.canUse = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					// Unknown names are consumed with Skip so the loop continues from the next
					// saved property.
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new CharacterData.SpeicalSkillConditions();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3Type_SpeicalSkillConditionsArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Needs ES3Type_SpeicalSkillConditions constructed first, or a null element serializer is
		/// passed.
		/// </summary>
		public ES3Type_SpeicalSkillConditionsArray() : base(typeof(CharacterData.SpeicalSkillConditions[]), ES3Type_SpeicalSkillConditions.Instance)
		{
			Instance = this;
		}
	}
}
