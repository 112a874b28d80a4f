/*
 * The colours of qualities, jobs and currencies, as Color and as "RRGGBB" hex (without '#', for
 * rich-text <color=#..> tags). Quality runs grey-white, green, blue, purple, orange, red, gold.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each lookup casts its enum to an int and takes that entry of a fixed hex table through Pick; the
/// Color variants then parse that hex through FromHex. Enum aliases share their target's number, so
/// 稀有 gets 卓越's entry.
/// </summary>
public static class ColorMgr
{
    static readonly string[] qualityHex = { "FFFFFF", "1EFF00", "0070DD", "A335EE", "FF8000", "FF3030", "FFD700" };
    static readonly string[] jobHex = { "E03C31", "F0C33C", "3FA7F5", "5BD25B", "F5F5F5" };
    static readonly string[] currencyHex = { "FFD24A", "7FE7FF", "FFF27A", "7CFF7C", "FFB13B" };

    public static Color GetPropQuality(GameTypes.QualityType quality)
    {
        return FromHex(GetPropQualityHex(quality));
    }

    public static string GetPropQualityHex(this GameTypes.QualityType quality)
    {
        return Pick(qualityHex, (int)quality);
    }

    public static Color GetJobType(GameTypes.JobType job)
    {
        return FromHex(GetJobTypeHex(job));
    }

    public static string GetJobTypeHex(GameTypes.JobType job)
    {
        return Pick(jobHex, (int)job);
    }

    public static Color GetCurrencyColor(this GameTypes.CurrencyType type)
    {
        return FromHex(Pick(currencyHex, (int)type));
    }

    static string Pick(string[] table, int index)
    {
        // Any index outside the table, negative or past its end, yields "FFFFFF" instead of
        // throwing.
        return index >= 0 && index < table.Length ? table[index] : "FFFFFF";
    }

    static Color FromHex(string hex)
    {
        int v = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        // The shifts take the red, green and blue bytes and scale each to 0..1; alpha stays 1. For
        // example, "FF8000" gives 255, 128, 0, which becomes (1, 0.502, 0).
        return new Color(((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f);
    }
}
