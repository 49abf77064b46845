using System.Globalization;
using UnityEngine;

/// <summary>Helpers of the table's UI: tips, positions on the UI camera, coin text, colours and vibration.</summary>
public class UIHelper
{
    /// <summary>Shows the message in a pooled tip for the given time.</summary>
    public static void ShowMessage(string message, float time)
    {
        GameObject prefab = PoolDefine.getPrefab("tip");
        if (prefab == null)
        {
            return;
        }
        Transform parent = UICamera.mainCamera != null ? UICamera.mainCamera.transform : null;
        GameObject go = prefab.Spawn(parent);
        // UItip reads its time when enabled, so it is set while the tip is off.
        go.SetActive(false);
        go.GetComponent<UItip>().Init(message, time);
        go.SetActive(true);
    }

    public static void bossTip(int fishId)
    {
        FishInfo info = FishDefine.getFishInfo(fishId);
        if (info != null)
        {
            ShowMessage(info.name, 3f);
        }
    }

    /// <summary>The point of the UI camera's plane over the world point as the main camera shows it.</summary>
    public static Vector3 WorldToUI(Vector3 worldPoint)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(worldPoint);
        Camera ui = UICamera.mainCamera;
        Vector3 pos = ui.ScreenToWorldPoint(new Vector3(screen.x, screen.y, ui.nearClipPlane));
        pos.z = 0;
        return pos;
    }

    /// <summary>The score with thousands separators: 1234567 as 1,234,567.</summary>
    public static string SetCoinStandard(string score)
    {
        long value;
        if (!long.TryParse(score, out value))
        {
            return score;
        }
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static Color hexToColor(string hex)
    {
        int rgb = int.Parse(hex, NumberStyles.HexNumber);
        return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, 1f);
    }

    public static void VibrateEffect()
    {
        if (Global.Vibrate)
        {
            Handheld.Vibrate();
        }
    }
}
