using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The game's texts in English, from the data; a key without a text gives the key itself.
/// </summary>
public static class Language
{
    private static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = Game.LoadData<Dictionary<string, string>>("Language");
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>
    /// With thousands separators, e.g. 12,500.
    /// </summary>
    public static string FormatNumber(int number)
    {
        return number.ToString("N0", CultureInfo.InvariantCulture);
    }
}
