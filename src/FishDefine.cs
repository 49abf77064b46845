/*
 * These types hold the fish, gun picture, sound, coin, NPC and item tables, each read from a CSV
 * sheet through CSVReader, whose header line is skipped and whose empty cells read as 0. The fish
 * and coin tables are filled only by explicit calls: getFishInfo and getFish need load() or
 * loadFishTextrue to have run, and getCoinInfo needs loadCoin. The NPC and item tables are read on
 * first use and then kept. In every table a later row with the same id replaces the earlier one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sheet stores these by name, and load() turns the text back into a value with Enum.Parse.
/// </summary>
public enum FishDetailedKind
{
    NORMAL,
    WeiXingYuQun,
    WeiXingYu,
    XiaoXingYu,
    ZhongXingYu,
    DaXingYu,
    HuangJinYu,
    YuWang,
    ZhaDan
}

/// <summary>One fish of the fish settings. Sizes, kind and winning are kept as the sheet's text.</summary>
public class FishInfo
{
    public int id;
    public string name;
    public string prefab;
    public string type;
    public string kind;
    public FishDetailedKind detailedKind;
    public string rate;
    public string width;
    public string height;
    public string winning;
    public string sound_dead;
    public int sound_rate;
    public string desc;
}

/// <summary>One gun of the weapon pictures: sprite name, size and description.</summary>
public class GunInfo
{
    public string name;
    public string width;
    public string height;
    public string desc;
}

/// <summary>How the coins of a caught fish are shown.</summary>
public class CoinInfo
{
    public int coinNumber;
    public float coinSize;
    public float coinSpawnDiameter;
    public int coinSortType;
    public float coinStayTime;
    public float coinDelayTime;
    public int coinNumberType;
    public float coinNumberSize;
    public string coinOverlay;
}

/// <summary>One item of the item settings: its type, kind and icon.</summary>
public class ItemInfo
{
    public int id;
    public Msg.ItemType type;
    public Msg.KindType kind;
    public string SpriteName;
}

/// <summary>The tuning of the simulated players' guns.</summary>
public class NpcInfo
{
    public int capture;
    public float multiple;
    public float changeFishTime1;
    public float changeFishTime2;
    public float changeGunTime1;
    public float changeGunTime2;
    public float intervalTime;
}

/// <summary>
/// The fish, gun picture, sound, coin and NPC tables, read from the settings sheets in
/// Configer/, and the look-ups on them.
/// </summary>
public class FishDefine
{
    /// <summary>
    /// This map stays null until load() runs, so any look-up before that fails on a null map.
    /// </summary>
    private static Dictionary<int, FishInfo> fishMap;
    private static Dictionary<int, GunInfo> gunMap;
    private static Dictionary<string, string> soundMap;
    /// <summary>
    /// This map stays null until loadCoin runs.
    /// </summary>
    private static Dictionary<int, CoinInfo> coinMap;
    private static NpcInfo npcInfo;
    private static Dictionary<int, ItemInfo> itemMap;

    /// <summary>
    /// Each call rebuilds the fish table from scratch. Columns are read left to right by the col++
    /// counter, so the sheet's column order must match the order of the assignments below.
    /// </summary>
    public static void load()
    {
        fishMap = new Dictionary<int, FishInfo>();
        CSVReader csv = new CSVReader("Configer/FishSetting.csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            int col = 0;
            FishInfo info = new FishInfo();
            info.id = csv.getInt(row, col++);
            info.name = csv.getString(row, col++);
            info.prefab = csv.getString(row, col++);
            info.type = csv.getString(row, col++);
            info.kind = csv.getString(row, col++);
            // Enum.Parse is case-sensitive and throws on an empty or unknown name; it also accepts
            // a number as text.
            info.detailedKind = (FishDetailedKind)System.Enum.Parse(typeof(FishDetailedKind), csv.getString(row, col++));
            info.rate = csv.getString(row, col++);
            info.width = csv.getString(row, col++);
            info.height = csv.getString(row, col++);
            info.winning = csv.getString(row, col++);
            info.sound_dead = csv.getString(row, col++);
            info.sound_rate = csv.getInt(row, col++);
            info.desc = csv.getString(row, col++);
            fishMap[info.id] = info;
        }
    }

    /// <summary>The fish in the sheet's order, numbered from 1, for the explanation screen.</summary>
    public static Dictionary<int, FishInfo> loadFishTextrue()
    {
        if (fishMap == null)
        {
            load();
        }
        Dictionary<int, FishInfo> fishes = new Dictionary<int, FishInfo>();
        foreach (FishInfo info in fishMap.Values)
        {
            // Numbering uses the count so far plus one: the first fish gets key 1, the second key
            // 2, and so on, whatever their ids.
            fishes[fishes.Count + 1] = info;
        }
        return fishes;
    }

    /// <summary>
    /// This reads the sheet anew on every call. Column 0 holds the key and columns 1 to 4 fill the
    /// fields, with any missing cell read as an empty string.
    /// </summary>
    public static Dictionary<int, GunInfo> loadWeaponTextrue()
    {
        gunMap = new Dictionary<int, GunInfo>();
        CSVReader csv = new CSVReader("Configer/WeaponTexture.csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            GunInfo info = new GunInfo();
            info.name = csv.getString(row, 1);
            info.width = csv.getString(row, 2);
            info.height = csv.getString(row, 3);
            info.desc = csv.getString(row, 4);
            gunMap[csv.getInt(row, 0)] = info;
        }
        return gunMap;
    }

    /// <summary>The sound names by key.</summary>
    public static Dictionary<string, string> loadSoundName()
    {
        soundMap = new Dictionary<string, string>();
        CSVReader csv = new CSVReader("Configer/SoundName.csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            // A repeated key keeps the sound name from its last row.
            soundMap[csv.getString(row, 0)] = csv.getString(row, 1);
        }
        return soundMap;
    }

    public static void loadCoin()
    {
        coinMap = new Dictionary<int, CoinInfo>();
        CSVReader csv = new CSVReader("Configer/CoinSetting.csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            // Column 0 holds the fish id used as the key, so the fields start at column 1.
            int col = 1;
            CoinInfo info = new CoinInfo();
            info.coinNumber = csv.getInt(row, col++);
            info.coinSize = csv.getFloat(row, col++);
            info.coinSpawnDiameter = csv.getFloat(row, col++);
            info.coinSortType = csv.getInt(row, col++);
            info.coinStayTime = csv.getFloat(row, col++);
            info.coinDelayTime = csv.getFloat(row, col++);
            info.coinNumberType = csv.getInt(row, col++);
            info.coinNumberSize = csv.getFloat(row, col++);
            info.coinOverlay = csv.getString(row, col++);
            coinMap[csv.getInt(row, 0)] = info;
        }
    }

    /// <summary>The NPC tuning, read on first use.</summary>
    public static NpcInfo LoadNpcInfo()
    {
        // Only the first data row is read; any further rows are ignored. The result is kept, so
        // later edits to the file are not seen.
        if (npcInfo == null)
        {
            CSVReader csv = new CSVReader("Configer/NpcSetting.csv", false);
            int col = 0;
            npcInfo = new NpcInfo();
            npcInfo.capture = csv.getInt(0, col++);
            npcInfo.multiple = csv.getFloat(0, col++);
            npcInfo.changeFishTime1 = csv.getFloat(0, col++);
            npcInfo.changeFishTime2 = csv.getFloat(0, col++);
            npcInfo.changeGunTime1 = csv.getFloat(0, col++);
            npcInfo.changeGunTime2 = csv.getFloat(0, col++);
            npcInfo.intervalTime = csv.getFloat(0, col++);
        }
        return npcInfo;
    }

    /// <summary>The fish's settings, or null (logged) for an unknown id.</summary>
    public static FishInfo getFishInfo(int id)
    {
        FishInfo info;
        // A missing id is logged and returns null, since the out value defaults to null.
        if (!fishMap.TryGetValue(id, out info))
        {
            Debug.LogError("not found the fishinfo with id " + id);
        }
        return info;
    }

    /// <summary>The fish's prefab from the game's Fish bundle.</summary>
    public static GameObject getFish(int id)
    {
        FishInfo info = getFishInfo(id);
        if (info == null)
        {
            return null;
        }
        // This needs the fish's prefab name from the sheet to match an asset in the game's Fish
        // bundle.
        return BYResourceManager.LoadAsset("Fish", info.prefab, true) as GameObject;
    }

    /// <summary>The coins of the fish, or null where the fish drops none.</summary>
    public static CoinInfo getCoinInfo(int fishId)
    {
        CoinInfo info;
        // Fish without a coin row give null here rather than a default.
        coinMap.TryGetValue(fishId, out info);
        return info;
    }

    /// <summary>The items (Configer/ItemSetting.csv: id, type, kind, sprite), read on first use.</summary>
    private static Dictionary<int, ItemInfo> Items
    {
        get
        {
            if (itemMap == null)
            {
                itemMap = new Dictionary<int, ItemInfo>();
                CSVReader csv = new CSVReader("Configer/ItemSetting.csv", false);
                for (int row = 0; row < csv.getRowCount(); row++)
                {
                    ItemInfo info = new ItemInfo();
                    info.id = csv.getInt(row, 0);
                    // The type and kind columns must hold enum names; an empty or unknown name
                    // throws and stops the whole table from loading.
                    info.type = (Msg.ItemType)System.Enum.Parse(typeof(Msg.ItemType), csv.getString(row, 1));
                    info.kind = (Msg.KindType)System.Enum.Parse(typeof(Msg.KindType), csv.getString(row, 2));
                    info.SpriteName = csv.getString(row, 3);
                    itemMap[info.id] = info;
                }
            }
            return itemMap;
        }
    }

    /// <summary>The item's type and kind; an unknown item is Other.</summary>
    public static Msg.ItemType GetItemTypeById(int itemId, out Msg.KindType kind)
    {
        // The out kind is always assigned, so callers can read it on both paths.
        ItemInfo info;
        if (!Items.TryGetValue(itemId, out info))
        {
            kind = Msg.KindType.Other;
            return Msg.ItemType.Other;
        }
        kind = info.kind;
        return info.type;
    }

    public static ItemInfo GetStoneDataByItemId(int itemId)
    {
        ItemInfo info;
        // This returns null for an unknown item.
        Items.TryGetValue(itemId, out info);
        return info;
    }

    public static Dictionary<int, ItemInfo> GetOtherItem
    {
        get { return ItemsOf(Msg.ItemType.Other); }
    }

    public static Dictionary<int, ItemInfo> GetExCardItem
    {
        get { return ItemsOf(Msg.ItemType.ExchangeCard); }
    }

    /// <summary>
    /// This builds a new dictionary on every call, so the GetOtherItem and GetExCardItem getters
    /// each return a fresh copy; changing one does not change the item table.
    /// </summary>
    private static Dictionary<int, ItemInfo> ItemsOf(Msg.ItemType type)
    {
        Dictionary<int, ItemInfo> items = new Dictionary<int, ItemInfo>();
        foreach (ItemInfo info in Items.Values)
        {
            if (info.type == type)
            {
                items[info.id] = info;
            }
        }
        return items;
    }
}
