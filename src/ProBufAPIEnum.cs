/*
 * Parses one protobuf enum body into name/value pairs and renders them as Lua annotation stub
 * text. The constructor gets package name, class name and split entries from
 * EmmyProtoBufExport.GetClassInfo, and ToString emits a ---@class header followed by one
 * assignment line per entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class ProBufAPIEnum  {

    public readonly string className;
    public readonly string packageName;
    public readonly Dictionary<string, int> fieldList = new Dictionary<string, int>();
    public ProBufAPIEnum(string messageStr, string parent)
    {
        string[] splity;

        EmmyProtoBufExport.GetClassInfo("enum",messageStr, parent, out packageName, out className, out splity);
        // Every piece but the last is parsed as "name = number", e.g. " RED = 2" gives RED → 2. A
        // piece with no value, or a value that is not an integer, is logged and skipped. A
        // repeated name keeps its last value.
        for (int i = 0; i < splity.Length - 1; i++)
        {
            var value = splity[i].Split('=');
            var key = value[0].Trim();
            try
            {
                var result = Convert.ToInt32(value[1].Trim());
                fieldList[key] = result;
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                continue;
            }
        }

    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(string.Format("---@class {0}.{1}", packageName, className));
        //fill class field
        foreach (var item in fieldList)
        {

            // Entries are written under the package name, not the class name, e.g. "pkg.RED = 2".
            stringBuilder.AppendLine(string.Format("{0}.{1} = {2}", packageName, item.Key, item.Value));
        }

        return stringBuilder.ToString();
    }
}
