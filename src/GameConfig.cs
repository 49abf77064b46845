/*
 * Keeps the game's settings, replaced whole by each load; Global.SetSpecialGunId looks up its
 * gunArray{roomType} keys here.
 */
using System.Collections.Generic;

/// <summary>The game's settings (Configer/GameConfig.txt, key=value).</summary>
public class GameConfig
{
    public static Dictionary<string, string> settings = new Dictionary<string, string>();

    public static void load()
    {
        settings = PlatformGameDefine.ReadSettings("Configer/GameConfig.txt");
    }
}
