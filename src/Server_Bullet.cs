/*
 * Holds the record of one bullet and the fish it has caught. AddFish puts a touched fish into a
 * candidate list for NPC bullets or, for the local player's bullets, straight into ShootedFishs.
 * CalcCatchedFish then turns NPC candidates into catches by chance through isCatch, with a further
 * 15 percent chance to pass over a big fish.
 */
using UnityEngine;
using System.Collections.Generic;

public class Server_Bullet
{
    public int ClientID
    {
        get;
        set;
    }
    public int ID
    {
        get;
        set;
    }
    public int Type
    {
        get;
        set;
    }

    List<int> _shootedFishs = new List<int>();
    public bool ShootedFish
    {
        get { return _shootedFishs.Count > 0; }
    }
    public List<int> ShootedFishs
    {
        get { return _shootedFishs; }
    }

    public float TimeOut
    {
        get;
        set;
    }
    public bool Deleted
    {
        get;
        set;
    }

    public bool isCrazy
    {
        get;
        set;
    }

    public string uid
    {
        get;
        set;
    }
    public string Multiple
    {
        get;
        set;
    }

    public bool Npc
    {
        get;
        set;
    }

    public string Crazyid
    {
        get;
        set;
    }

    public BYMaster fishingMaster
    {
        get;
        set;
    }

    List<Game_Fish> NPCGetFishs = new List<Game_Fish>();
    readonly float dRatio = 1.30f;

    public void AddFish(Game_Fish fish)
    {
        // Both branches skip duplicates by fish ID; a bullet that is neither an NPC's nor the
        // local user's records nothing.
        if (Npc)
        {
            var catchFish = NPCGetFishs.Find(a => a.ID == fish.ID);
            if (catchFish == null)
            {
                NPCGetFishs.Add(fish);
            }
        }
        else
        {
            if (ZentezaUser.Instance.uid.Equals(uid))
            {
                if (!ShootedFishs.Contains(fish.ID))
                {
                    ShootedFishs.Add(fish.ID);
                }
            }
        }
    }

    public bool CalcCatchedFish()
    {
        if (!Npc)
        {
            return false;
        }

        if (NPCGetFishs == null || NPCGetFishs.Count == 0)
        {
            return false;
        }
        bool hasGet = false;
        for (int i = 0, max = NPCGetFishs.Count; i < max; i++)
        {
            var fish = NPCGetFishs[i];

            // Boss_dasheng fish bypass the roll; every other fish calls isCatch anew, so each one
            // gets its own draw.
            if (!(fish is Boss_dasheng))
            {
                if (!isCatch())
                {
                    continue;
                }
            }
            if (ShootedFishs.Contains(fish.ID))
            {
                continue;
            }
            // random don't get big fish
            if (fish.fishType == Game_Fish.FishType.Big)
            {
                // Range(0, 100) gives 0 to 99, so results 0 to 14 skip the fish: a 15 percent
                // chance.
                int result = UnityEngine.Random.Range(0, 100);
                if (result < 15)
                {
                    continue;
                }
            }
            ShootedFishs.Add(fish.ID);
            hasGet = true;
        }
        return hasGet;
    }

    private bool isCatch()
    {
        if (!Npc)
        {
            return false;
        }
        if (NPCGetFishs == null || NPCGetFishs.Count == 0)
        {
            return false;
        }

        // 最大概率
        int count = NPCGetFishs.Count;
        float sum = 0;
        for (int i = 0; i < count; i++)
        {
            var fish = NPCGetFishs[i];
            var localFish = FishDefine.getFishInfo(fish.fishId);

            int rate = 0;
            // An entry whose rate text is not an integer adds nothing to the sum.
            if (!int.TryParse(localFish.rate, out rate))
            {
                continue;
            }

            sum += rate;
        }

        //上涨概率
        float upRate = 1f / count / count;
        float diffRate = upRate * 100 * dRatio;
        float range = UnityEngine.Random.Range(0, sum * 100 + diffRate);
        if (diffRate > range)
        {
            return true;
        }
        return false;
    }
}
