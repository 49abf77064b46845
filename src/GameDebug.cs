/*
 * Keeps lists of circles built from server messages and draws them as wire-sphere gizmos.
 * ShowDebugOnGizmos rewrites the fish and bullet lists in place, reusing entries by index through
 * AddDebugInfo and flagging leftover entries as Deleted instead of removing them. AddExplode
 * appends timed red markers, and Update draws every live entry and counts explosion markers down
 * until it removes them. Server coordinates are divided by ratio and shifted by cpX and cpY into
 * world units, and every circle sits at the Z that DebugInfo supplies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GameDebug
{
    /// <summary>
    /// X subtracts cpX and Y adds cpY after dividing by ratio; cpZ has the same value as
    /// DebugInfo's default Z.
    /// </summary>
    private const float cpX = 0.3f;
    private const float cpY = 0.827f;
    private const float cpZ = -9.7f;
    /// <summary>
    /// Server units per world unit: a server x of 2130 maps to 1 - 0.3 = 0.7, and a server y of 0
    /// maps to 0.827.
    /// </summary>
    private const int ratio = 2130;

    float[] angles = new float[] { 0f, 45f, 90f, 135f, 180f };
    float fireDelayTime = 0.5f;

    List<DebugInfo> fishList;
    List<DebugInfo> bulletList;
    List<DebugInfo> shootList;
    List<DebugInfo> explodeList;

    public List<DebugInfo> FishList
    {
        get
        {
            return fishList;
        }
        set
        {
            fishList = value;
        }
    }

    public List<DebugInfo> BulletList
    {
        get
        {
            return bulletList;
        }
        set
        {
            bulletList = value;
        }
    }

    public List<DebugInfo> ShootList
    {
        get
        {
            return shootList;
        }
        set
        {
            shootList = value;
        }
    }

    public List<DebugInfo> ExplodeList
    {
        get
        {
            return explodeList;
        }
        set
        {
            explodeList = value;
        }
    }
    public GameDebug()
    {
        fishList = new List<DebugInfo>();
        bulletList = new List<DebugInfo>();
        shootList = new List<DebugInfo>();
        explodeList = new List<DebugInfo>();
    }

    /// <summary>
    /// Expects body.fishes to be a list whose items hold the fish id at [0] and, at [2], a list of
    /// [x, y, radius] triples; each triple becomes its own circle, so one fish can fill several
    /// entries.
    /// </summary>
    public void ShowDebugOnGizmos(JSONObject messageObj)
    {
        JSONObject bodyObj = messageObj["body"];

        List<JSONObject> fishObj = bodyObj["fishes"].list;

        int index = 0;

        // fish
        for (int i = 0; i < fishObj.Count; i++)
        {
            JSONObject item = fishObj[i];
            int fishId = (int)item[0].n;
            JSONObject infoObj = item[2];
            int infoListCount = infoObj.Count;
            for (int j = 0; j < infoListCount; j++)
            {
                // index runs across all fishes, so entries are reused in order and the list only
                // grows when a message has more circles than any earlier one.
                DebugInfo info = AddDebugInfo(index, ref fishList);
                info.ID = fishId;
                info.X = infoObj[j][0].f / ratio - cpX;
                info.Y = infoObj[j][1].f / ratio + cpY;
                info.Radius = infoObj[j][2].f / ratio;
                info.LineColor = Color.yellow;
                info.Deleted = false;
                index++;
            }
        }
        // Entries past the last one written keep their old values but are hidden by the Deleted
        // flag, which Update checks.
        for (int i = index; i < fishList.Count; i++)
        {
            DebugInfo info = fishList[i];
            info.Deleted = true;
        }

        //bullet
        index = 0;
        // When bullets prints as [null] the loop is skipped and index stays 0, so the loop below
        // hides every bullet entry.
        if (bodyObj["bullets"].ToString() != "[null]")
        {
            List<JSONObject> bulletObj = bodyObj["bullets"].list;
            for (int i = 0; i < bulletObj.Count; i++)
            {
                JSONObject item = bulletObj[i];
                if (item == null)
                {
                    continue;
                }
                DebugInfo info = AddDebugInfo(index, ref bulletList);
                // Bullet items are flat: id, x, y and radius at positions 0 to 3.
                info.ID = (int)item[0].n;
                info.X = item[1].f / ratio - cpX;
                info.Y = item[2].f / ratio + cpY;
                info.Radius = item[3].f / ratio;
                info.LineColor = Color.blue;
                info.Deleted = false;
                index++;
            }
        }
        for (int i = index; i < bulletList.Count; i++)
        {
            DebugInfo info = bulletList[i];
            info.Deleted = true;
        }
    }

    /// <summary>
    /// Gizmos calls only draw when this runs inside a gizmo drawing callback.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < fishList.Count; i++)
        {
            DebugInfo info = fishList[i];
            if (!info.Deleted)
            {
                Gizmos.color = info.LineColor;
                Gizmos.DrawWireSphere(info.GetVector3(), info.Radius);
            }
        }
        for (int i = 0; i < bulletList.Count; i++)
        {
            DebugInfo info = bulletList[i];
            if (!info.Deleted)
            {
                Gizmos.color = info.LineColor;
                Gizmos.DrawWireSphere(info.GetVector3(), info.Radius);
            }
        }
        // Shoot entries have no Deleted check and are drawn on every call.
        for (int i = 0; i < shootList.Count; i++)
        {
            DebugInfo info = shootList[i];
            Gizmos.color = info.LineColor;
            Gizmos.DrawWireSphere(info.GetVector3(), info.Radius);
        }
        for (int i = 0; i < explodeList.Count; i++)
        {
            DebugInfo info = explodeList[i];
            if (!info.Deleted)
            {
                Gizmos.color = info.LineColor;
                // Explosion markers are drawn at twice their stored radius, and DelayTime drops by
                // the frame delta on each call; the 2 seconds set by AddExplode lasts about 120
                // calls at 60 frames per second.
                Gizmos.DrawWireSphere(info.GetVector3(), info.Radius * 2);
                info.DelayTime -= Time.deltaTime;
                info.Deleted = info.DelayTime < 0f;
            }
        }
        // clear explode
        for (int i = explodeList.Count - 1; i >= 0; i--)
        {
            // Walking backwards keeps the indices still to be visited valid while entries are
            // removed.
            var info = explodeList[i];
            if (info.Deleted)
            {
                explodeList.Remove(info);
            }
        }
    }

    /// <summary>
    /// Returns the entry at index, or appends a new one when the list is too short; both callers
    /// pass indices in order from 0 or the current Count, so each call grows the list by at most
    /// one.
    /// </summary>
    public DebugInfo AddDebugInfo(int index, ref List<DebugInfo> list)
    {
        var listCount = list.Count;
        DebugInfo info = null;
        if (listCount <= index)
        {
            info = new DebugInfo();
            list.Add(info);
        }
        else
        {
            info = list[index];
        }

        return info;
    }

    /// <summary>
    /// Always appends, since the current Count is passed as the index; the marker starts small and
    /// red and lives for 2 seconds of Update calls.
    /// </summary>
    public void AddExplode(int bulletId, float x, float y)
    {
        var listCount = explodeList.Count;
        var info = AddDebugInfo(listCount, ref explodeList);
        info.ID = bulletId;
        info.X = x / ratio - cpX;
        info.Y = y / ratio + cpY;
        info.Radius = 0.01f;
        info.LineColor = Color.red;
        info.DelayTime = 2f;
        info.Deleted = false;
    }
}

/// <summary>
/// One drawable circle; Z defaults to the same depth as cpZ, so GetVector3 places every circle on
/// one plane.
/// </summary>
public class DebugInfo
{
    public int ID;
    public float X;
    public float Y;
    public float Z = -9.7f;
    public float Radius;
    public Color LineColor = Color.yellow;
    public bool Deleted;
    public float DelayTime;

    public Vector3 GetVector3()
    {
        return new Vector3(X, Y, Z);
    }
}
