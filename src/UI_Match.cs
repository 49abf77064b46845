using System;
using UnityEngine;

/// <summary>
/// The table's own HUD: the player's coins and name, the back button, the aiming sights and the
/// lock indicator, the task and prize pool panels, and the bag button.
/// </summary>
public class UI_Match : MonoBehaviour
{
    [Serializable]
    public class FunctionPanel
    {
        public GameObject button_bag;
    }

    public static UI_Match Instance
    {
        get { return Singleton<UI_Match>.Instance; }
    }

    public UILabel label_holdCoin;
    public UILabel label_nickname;
    public GameObject button_back;
    public GameObject frontSight;
    public GameObject mouseSight;
    public GameObject indicator;
    public FunctionPanel function = new FunctionPanel();
    public GameObject panel_task;
    public UILabel label_task;
    public UILabel label_taskTime;
    public UILabel label_myPool;
    public UILabel label_totalPool;
    public GameObject panel_assist;

    /// <summary>Shows the signed-in player's name.</summary>
    public void UpdateInfo()
    {
        if (label_nickname != null)
        {
            label_nickname.text = ZentezaUser.Instance.nickname;
        }
    }

    public void NewTask(JSONObject body)
    {
        SetActive(panel_task, true);
        UpdateTask(body);
    }

    /// <summary>Shows the task: the fish to catch, how many are caught of how many, and the award.</summary>
    public void UpdateTask(JSONObject body)
    {
        SetText(label_task, string.Format("捕获{0} {1}/{2} 奖励{3}", body["name"].str, body["caught"].n, body["count"].n, body["award"].n));
    }

    public void TaskComplete(JSONObject body, bool success)
    {
        SetActive(panel_task, false);
    }

    public void UpdateTaskTime(int seconds)
    {
        SetText(label_taskTime, seconds.ToString());
    }

    public void UpdateMyHandsPool(int money)
    {
        SetText(label_myPool, UIHelper.SetCoinStandard(money.ToString()));
    }

    public void UpdateTotalPool(int money)
    {
        SetText(label_totalPool, UIHelper.SetCoinStandard(money.ToString()));
    }

    public void ShowAssistPanel(bool show)
    {
        SetActive(panel_assist, show);
    }

    public void ShowIndicator(bool show)
    {
        SetActive(indicator, show);
    }

    public void SetIndicatorPos(Vector3 screenPos)
    {
        if (indicator != null)
        {
            indicator.transform.position = ScreenToUI(screenPos);
        }
    }

    /// <summary>Shows the sight from the gun's screen point to the target's, or hides it.</summary>
    public void SetIndicator(bool show, GameObject sight, Vector3 from, Vector3 to)
    {
        SetActive(sight, show);
        if (show && sight != null)
        {
            sight.transform.position = ScreenToUI(to);
            Vector3 dir = to - from;
            sight.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg);
        }
    }

    private static Vector3 ScreenToUI(Vector3 screenPos)
    {
        Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
        pos.z = 0;
        return pos;
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
