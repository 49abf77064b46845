using UnityEngine;

/// <summary>
/// The signed-in player. The lobby's sign-in is not here: the player is the one whose uid the
/// preferences keep (uid, nickname), a guest otherwise.
/// </summary>
public class ZentezaUser
{
    private static ZentezaUser instance;

    public static ZentezaUser Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ZentezaUser();
                instance.uid = PlayerPrefs.GetString("uid", "10000");
                instance.username = instance.uid;
                instance.nickname = PlayerPrefs.GetString("nickname", "Player" + instance.uid);
                instance.isGuest = !PlayerPrefs.HasKey("uid");
                Debug.Log("ZentezaUser: " + (instance.isGuest ? "guest " : "player ") + instance.uid + " signed in");
                // A player with no stored sign-in is new: the guide is for him (UI_Select drops it once completed).
                Global.NewGuide = instance.isGuest;
                // The lobby's sign-in answers with the player's info; here it is read as a refresh reads it.
                ZentezaUserUpdate.Instance.UpdateInfoNow();
            }
            return instance;
        }
    }

    public string uid;
    public string username;
    public string nickname;
    public int avatarNo;
    public string bagMoney = "0";
    public string bankMoney = "0";
    public int level;
    public int levelExp;
    /// <summary>The experience the next level needs; 0 at the top level.</summary>
    public int nextLevelExp;
    public int vipLevel;
    public bool isGuest;

    /// <summary>Signs the player out and forgets the stored one: the next use of Instance signs a guest in.</summary>
    public void Logout()
    {
        PlayerPrefs.DeleteKey("uid");
        PlayerPrefs.DeleteKey("nickname");
        instance = null;
    }
}

/// <summary>
/// Refreshes the player's info (money, bank, level and VIP level) from the lobby's web service at
/// PlayerInfoURL of the platform settings, asked with the player's uid.
/// </summary>
public class ZentezaUserUpdate
{
    private static ZentezaUserUpdate instance;

    public static ZentezaUserUpdate Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ZentezaUserUpdate();
            }
            return instance;
        }
    }

    public void UpdateInfoNow()
    {
        ZentezaUser user = ZentezaUser.Instance;
        HttpResult result = HttpConnect.Instance.BaseResult(HttpConnect.Instance.HttpRequestAli(ConnectDefine.PLAYER_INFO_URL + "?uid=" + user.uid));
        if (result.resultType != HttpResult.ResultType.Sucess)
        {
            Debug.Log("ZentezaUserUpdate: " + user.uid + " not refreshed: " + result.resultObject);
            return;
        }
        JSONObject info = (JSONObject)result.resultObject;
        user.bagMoney = info["bagMoney"].str;
        user.bankMoney = info["bankMoney"].str;
        user.level = (int)info["level"].n;
        user.vipLevel = (int)info["vipLevel"].n;
        Debug.Log("ZentezaUserUpdate: refresh " + user.uid + ": bag " + user.bagMoney + ", bank " + user.bankMoney + ", level " + user.level + ", VIP " + user.vipLevel);
    }

    /// <summary>Starts the refreshes of a screen that shows the player's info.</summary>
    public void UpdateInfoStart()
    {
        UpdateInfoNow();
    }
}

/// <summary>The signed-in player under the name the cup screen uses.</summary>
public class EginUser
{
    public static ZentezaUser Instance
    {
        get { return ZentezaUser.Instance; }
    }
}
