/*
 * Splits the text of one protobuf definition ("enum Color { RED = 1; GREEN = 2; }") for the Lua
 * annotation export: the name after the keyword, the package it belongs to, and the body cut at
 * every ";" (so the last piece is what follows the last ";").
 */
public static class EmmyProtoBufExport
{
    public static void GetClassInfo(string keyword, string messageStr, string parent, out string packageName, out string className, out string[] splity)
    {
        packageName = parent;
        int open = messageStr.IndexOf('{');
        int close = messageStr.LastIndexOf('}');
        string head = open < 0 ? messageStr : messageStr.Substring(0, open);
        int start = head.IndexOf(keyword);
        className = (start < 0 ? head : head.Substring(start + keyword.Length)).Trim();
        string body = open < 0 ? "" : messageStr.Substring(open + 1, (close > open ? close : messageStr.Length) - open - 1);
        splity = body.Split(';');
    }
}
