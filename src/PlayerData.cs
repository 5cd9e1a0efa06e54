/*
 * Holds the player's saved progress as a lazily made singleton: the constructor reads its saved
 * values from PlayerPrefs, fills in defaults and saves at once, and Save writes them back, with
 * the bought vehicles packed into one string. Callers change fields and call Save themselves, and
 * gold changes go through onChangeGold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress. Save writes it to PlayerPrefs and the instance reads it back when created.
/// </summary>
public class PlayerData
{
    private static PlayerData _instance;
    public static PlayerData instance { get { return _instance ?? (_instance = new PlayerData()); } }

    public Action<int> onChangeGold;
    private int _gold;
    public int gold
    {
        get { return _gold; }
        set
        {
            _gold = value;
            // Listeners get the new value; the constructor sets _gold directly, so loading raises
            // nothing.
            if (onChangeGold != null)
            {
                onChangeGold(value);
            }
        }
    }

    public bool newBie;
    public bool enterGame;
    public bool startLevel;
    /// <summary>
    /// 1-based id of the vehicle in use.
    /// </summary>
    public int curUseVehicle;
    public int unlockLevel;
    public int reviveCount;
    public int rateFinishLevelCount;
    /// <summary>
    /// Days after the first start before finished levels count toward the rate prompt.
    /// </summary>
    public int rateSpanPassDays = 2;
    public float bestDistance;
    public DateTime firstStartTime;
    public bool trackLevelTwice;
    public bool trackLevelFirst;
    private List<VehicleInfo> _vehicles = new List<VehicleInfo>();

    private PlayerData()
    {
        _gold = PlayerPrefs.GetInt("gold", 0);
        newBie = PlayerPrefs.GetInt("newBie", 1) == 1;
        curUseVehicle = PlayerPrefs.GetInt("curUseVehicle", 1);
        unlockLevel = PlayerPrefs.GetInt("unlockLevel", 1);
        rateFinishLevelCount = PlayerPrefs.GetInt("rateFinishLevelCount", 0);
        bestDistance = PlayerPrefs.GetFloat("bestDistance", 0);
        // With no saved value, the first start is now, in UTC ticks, and the Save below fixes it
        // for later runs.
        firstStartTime = new DateTime(long.Parse(PlayerPrefs.GetString("firstStartTime", DateTime.UtcNow.Ticks.ToString())), DateTimeKind.Utc);
        trackLevelTwice = PlayerPrefs.GetInt("trackLevelTwice", 0) == 1;
        trackLevelFirst = PlayerPrefs.GetInt("trackLevelFirst", 0) == 1;

        // Each vehicle is saved as id, three attribute levels and three attribute values.
        string vehicles = PlayerPrefs.GetString("vehicles", string.Empty);
        if (vehicles.Length == 0)
        {
            // With no saved vehicles the player gets vehicle 1, and Buy takes no gold.
            Buy(VehicleManager.instance.GetVehicleInfo(1));
        }
        else
        {
            foreach (string row in vehicles.Split(';'))
            {
                // A row such as 2,3,1,1,40,12,8 gives vehicle 2, attribute levels 3, 1 and 1, and
                // values 40, 12 and 8.
                int[] v = Array.ConvertAll(row.Split(','), int.Parse);
                VehicleInfo info = new VehicleInfo { id = v[0] };
                for (int i = 0; i < 3; i++)
                {
                    info.attrLevel[i] = v[1 + i];
                    info.attr[i] = v[4 + i];
                }
                _vehicles.Add(info);
            }
        }
        Save();
    }

    public void Save()
    {
        PlayerPrefs.SetInt("gold", _gold);
        PlayerPrefs.SetInt("newBie", newBie ? 1 : 0);
        PlayerPrefs.SetInt("curUseVehicle", curUseVehicle);
        PlayerPrefs.SetInt("unlockLevel", unlockLevel);
        PlayerPrefs.SetInt("rateFinishLevelCount", rateFinishLevelCount);
        PlayerPrefs.SetFloat("bestDistance", bestDistance);
        PlayerPrefs.SetString("firstStartTime", firstStartTime.Ticks.ToString());
        PlayerPrefs.SetInt("trackLevelTwice", trackLevelTwice ? 1 : 0);
        PlayerPrefs.SetInt("trackLevelFirst", trackLevelFirst ? 1 : 0);
        List<string> vehicles = new List<string>();
        foreach (VehicleInfo v in _vehicles)
        {
            // Same order as the constructor reads; an empty list saves an empty string, which the
            // next load turns back into vehicle 1.
            vehicles.Add(string.Join(",", v.id, v.attrLevel[0], v.attrLevel[1], v.attrLevel[2], v.attr[0], v.attr[1], v.attr[2]));
        }
        PlayerPrefs.SetString("vehicles", string.Join(";", vehicles));
    }

    public bool IsUnlock(int level)
    {
        // Levels up to unlockLevel are open, and unlockLevel starts at 1.
        return level <= unlockLevel;
    }

    public VehicleInfo GetBoughtVehicle(int id)
    {
        // null for a vehicle not bought.
        return _vehicles.Find(v => v.id == id);
    }

    /// <summary>
    /// The new vehicle starts at level 1 with its start attributes; the caller takes the gold.
    /// </summary>
    public void Buy(VehicleCfgInfo cfg)
    {
        VehicleInfo v = new VehicleInfo { id = cfg.id };
        for (int i = 0; i < 3; i++)
        {
            v.attrLevel[i] = 1;
            v.attr[i] = cfg.startAttr[i];
        }
        // A second Buy of the same id adds another entry, and GetBoughtVehicle finds the first;
        // nothing is stored until Save.
        _vehicles.Add(v);
    }
}
