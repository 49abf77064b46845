/*
 * Keeps a static table of weapon settings keyed by id, filled by load from
 * Configer/WeaponSetting.csv and read through getWeaponInfo. load must run before any lookup,
 * because WeaponMap is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using Junfine.Debuger;

public class WeaponDefine
{
    private static Dictionary<int, WeaponInfo> WeaponMap;
    public WeaponDefine ()
    {
    }

    /// <summary>
    /// Each row's columns are, in order, id, bundle path, prefab name, interval, speed, fire sound,
    /// hit sound and crazy mode. A row whose prefab is not found in the Gun bundle is skipped with
    /// a warning, a repeated id makes Add throw, and the bundle is unloaded once all rows are read.
    /// Calling load again replaces the whole table.
    /// </summary>
    public static void load()
    {
        WeaponMap = new Dictionary<int, WeaponInfo>();
        CSVReader weaponCsv = new CSVReader("Configer/WeaponSetting.csv", false);
        int rowCount = weaponCsv.getRowCount();
        for (int row = 0; row < rowCount; row++)
        {
            int index = 0;
            int _id = weaponCsv.getInt(row, index++);
            string bundlePath = weaponCsv.getString(row, index++);
            string prefabName = weaponCsv.getString(row, index++);
            float _interval = weaponCsv.getFloat(row, index++);
            float _speed = weaponCsv.getFloat(row, index++);
            string fireSound = weaponCsv.getString(row, index++);
            string hitSound = weaponCsv.getString(row, index++);
            int _crazyMode = weaponCsv.getInt(row, index++);

            GameObject gunObj = BYResourceManager.LoadAsset("Gun", prefabName, false) as GameObject;
            if (gunObj == null)
            {
                Debuger.LogWarning(string.Format("not found the prefab with {0}", prefabName));
                continue;
            }
            WeaponInfo weaponInfo = new WeaponInfo();
            weaponInfo.gunObj = gunObj;
            weaponInfo.interval = _interval;
            weaponInfo.speed = _speed;
            weaponInfo.fireAudio = fireSound;
            weaponInfo.hitAudio = hitSound;
            weaponInfo.crazyMode = _crazyMode;
            WeaponMap.Add(_id, weaponInfo);
        }

        BYResourceManager.UnLoadAssetBundle("Gun", false, false);
    }

    /// <summary>
    /// Returns null and logs an error for an unknown id, so callers must check the result.
    /// </summary>
    public static WeaponInfo getWeaponInfo(int id)
    {
        WeaponInfo weaponInfo;
        if(WeaponMap.TryGetValue(id, out weaponInfo) == false)
        {
            Debuger.LogError(string.Format("not found the weaponinfo with id{0}", id));
            return null;
        }
        return weaponInfo;
    }
}
