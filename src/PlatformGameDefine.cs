using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game being played and the platform it runs on, both read from key=value settings files in
/// the data folder: Configer/Game.txt and Configer/Platform.txt.
/// </summary>
public class PlatformGameDefine
{
    public const string CLIENT_VERSION = "1.0.0";

    public static GameEntity game = new GameEntity(ReadSettings("Configer/Game.txt"));
    public static PlatformEntity playform = new PlatformEntity();

    /// <summary>The key=value lines of a settings file; lines starting with # are comments.</summary>
    public static Dictionary<string, string> ReadSettings(string fileName)
    {
        Dictionary<string, string> settings = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(Application.dataPath, fileName)))
        {
            int eq = line.IndexOf('=');
            if (eq > 0 && !line.StartsWith("#"))
            {
                settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
        return settings;
    }
}

public class GameEntity
{
    public enum GameType { Poker, Mahjong }

    /// <summary>The seats of a desk; DeskType_100 is a table for many players.</summary>
    public enum DeskType { DeskType_2, DeskType_4, DeskType_5, DeskType_6, DeskType_100 }

    protected string bundleId = string.Empty;
    protected int versionCode;
    protected string versionName = string.Empty;
    protected int versionProject;
    protected string gameName = string.Empty;
    protected string gamePassword = string.Empty;
    protected string gameID = string.Empty;
    protected string gameScene = string.Empty;
    protected string gameTypeIDs = string.Empty;
    protected GameType gameIconType;
    protected DeskType gameDeskType;
    protected string gameGuideScene = string.Empty;
    protected string gameGuideContent = string.Empty;

    public GameEntity()
    {
    }

    public GameEntity(Dictionary<string, string> settings)
    {
        settings.TryGetValue("gameName", out gameName);
        settings.TryGetValue("gameScene", out gameScene);
        settings.TryGetValue("gameTypeIDs", out gameTypeIDs);
        settings.TryGetValue("gameGuideScene", out gameGuideScene);
    }

    public string GameName { get { return gameName; } }
    public string GameScene { get { return gameScene; } }
    public string GameTypeIDs { get { return gameTypeIDs; } }
    public string VersionName { get { return versionName; } set { versionName = value; } }

    /// <summary>Opens the game's guide scene.</summary>
    public void ShowGameGuide()
    {
        BYResourceManager.LoadLevel(gameGuideScene);
    }

    /// <summary>Enters the game's table.</summary>
    public void StartGame()
    {
        BYResourceManager.StartGame();
    }
}

/// <summary>
/// The platform's settings. The game and web host lists are fetched from the files that the
/// GFname and WFname settings name (the web services are not here, so from the data folder).
/// </summary>
public class PlatformEntity
{
    public string PlatformName = string.Empty;
    public bool IsSocketLobby = false;
    public string GFnameURL = string.Empty;
    public string WFnameURL = string.Empty;
    public string[] GameHostArr = new string[0];
    public string[] WebHostArr = new string[0];

    public IEnumerator LoadLocalConfig()
    {
        yield return null;
        Dictionary<string, string> settings = PlatformGameDefine.ReadSettings("Configer/Platform.txt");
        settings.TryGetValue("PlatformName", out PlatformName);
        settings.TryGetValue("GFname", out GFnameURL);
        settings.TryGetValue("WFname", out WFnameURL);
        string lobby;
        IsSocketLobby = settings.TryGetValue("IsSocketLobby", out lobby) && lobby == "true";
    }

    /// <summary>Saves the host list names for the next start, then calls back.</summary>
    public void Start_LoadAndSaveConfigData(Action done)
    {
        PlayerPrefs.SetString("GFname" + PlatformName, GFnameURL);
        PlayerPrefs.SetString("WFname" + PlatformName, WFnameURL);
        if (done != null)
        {
            done();
        }
    }

    /// <summary>The lobby's web address of the game's notice list.</summary>
    public string GameNoticeURL()
    {
        string url;
        PlatformGameDefine.ReadSettings("Configer/Platform.txt").TryGetValue("GameNoticeURL", out url);
        return url;
    }

    public void UpdateGFnameURL(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            GFnameURL = url;
        }
    }

    public void UpdateWFnameURL(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            WFnameURL = url;
        }
    }

    public IEnumerator LoadConfig_game_hostArr(Action done, bool reload)
    {
        yield return null;
        if (reload || GameHostArr.Length == 0)
        {
            GameHostArr = File.ReadAllLines(Path.Combine(Application.dataPath, GFnameURL));
        }
        if (done != null)
        {
            done();
        }
    }

    public IEnumerator LoadConfig_web_hostArr(Action done, bool reload)
    {
        yield return null;
        if (reload || WebHostArr.Length == 0)
        {
            WebHostArr = File.ReadAllLines(Path.Combine(Application.dataPath, WFnameURL));
        }
        if (done != null)
        {
            done();
        }
    }
}
