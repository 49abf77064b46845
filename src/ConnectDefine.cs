using System.Collections.Generic;

/// <summary>The lobby's web addresses, from the platform settings (Configer/Platform.txt).</summary>
public class ConnectDefine
{
    public static readonly string HOME_URL = Setting("HomeURL");
    /// <summary>The player's info, asked with ?uid=.</summary>
    public static readonly string PLAYER_INFO_URL = Setting("PlayerInfoURL");

    private static string Setting(string key)
    {
        string value;
        PlatformGameDefine.ReadSettings("Configer/Platform.txt").TryGetValue(key, out value);
        return value;
    }
}
