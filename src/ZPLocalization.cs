using System.Collections.Generic;

/// <summary>The screens' texts by key, read from Configer/Localization.txt; a missing key shows as itself.</summary>
public class ZPLocalization
{
    private static ZPLocalization instance;

    public static ZPLocalization Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ZPLocalization();
            }
            return instance;
        }
    }

    private Dictionary<string, string> texts = PlatformGameDefine.ReadSettings("Configer/Localization.txt");

    public string Get(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
