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

    /// <summary>Signs the player out: the next use of Instance is a new sign-in.</summary>
    public void Logout()
    {
        instance = null;
    }
}

/// <summary>Refreshes the player's info from the lobby's web service, which is not here: a refresh is only logged.</summary>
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
        Debug.Log("ZentezaUserUpdate: refresh " + ZentezaUser.Instance.uid);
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
