/// <summary>
/// Localised text by key, from DataManager.Localization (Localization.txt). A key without an entry
/// is returned as it is, so the same key always gives the same string.
/// </summary>
public class StringLoc
{
    public static string Loc(string key)
    {
        string text;
        if (key != null && DataManager.Instance.Localization.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
