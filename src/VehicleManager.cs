using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public enum VehicleAttr
{
    Speed,
    Accel,
    Control,
}

public class VehicleCfgInfo
{
    public int id;
    public string name;
    public int gold;
    public int[] startAttr = new int[3];
    public int[] maxAttr = new int[3];
}

/// <summary>
/// A bought vehicle: each attribute's level (1 to 10) and value.
/// </summary>
public class VehicleInfo
{
    public int id;
    public ObscuredInt[] attrLevel = new ObscuredInt[3];
    public ObscuredInt[] attr = new ObscuredInt[3];
}

/// <summary>
/// The gold that raising each attribute to this level costs.
/// </summary>
public class VehicleLevelUpInfo
{
    public int vehicleId;
    public int level;
    public int[] consumeGold = new int[3];
}

/// <summary>
/// The vehicle and level-up tables, read from Resources.
/// </summary>
public class VehicleManager
{
    private static VehicleManager _instance;
    public static VehicleManager instance { get { return _instance ?? (_instance = new VehicleManager()); } }

    private List<VehicleCfgInfo> _vehicles = new List<VehicleCfgInfo>();
    private List<VehicleLevelUpInfo> _levelUps = new List<VehicleLevelUpInfo>();

    private VehicleManager()
    {
        foreach (string[] row in ConfigTable.Rows("vehicles"))
        {
            VehicleCfgInfo cfg = new VehicleCfgInfo { id = int.Parse(row[0]), name = row[1], gold = int.Parse(row[2]) };
            for (int i = 0; i < 3; i++)
            {
                cfg.startAttr[i] = int.Parse(row[3 + i]);
                cfg.maxAttr[i] = int.Parse(row[6 + i]);
            }
            _vehicles.Add(cfg);
        }

        foreach (string[] row in ConfigTable.Rows("levelups"))
        {
            VehicleLevelUpInfo info = new VehicleLevelUpInfo { vehicleId = int.Parse(row[0]), level = int.Parse(row[1]) };
            for (int i = 0; i < 3; i++)
            {
                info.consumeGold[i] = int.Parse(row[2 + i]);
            }
            _levelUps.Add(info);
        }
    }

    public VehicleCfgInfo GetVehicleInfo(int id)
    {
        return _vehicles.Find(v => v.id == id);
    }

    /// <summary>
    /// null past the top level.
    /// </summary>
    public VehicleLevelUpInfo GetLevelUpInfo(int vehicleId, int level)
    {
        return _levelUps.Find(l => l.vehicleId == vehicleId && l.level == level);
    }

    /// <summary>
    /// The vehicle in use has an attribute whose next level the gold pays for.
    /// </summary>
    public bool canLevelUpCurVehicle
    {
        get
        {
            VehicleInfo v = PlayerData.instance.GetBoughtVehicle(PlayerData.instance.curUseVehicle);
            for (int i = 0; i < 3; i++)
            {
                VehicleLevelUpInfo info = GetLevelUpInfo(v.id, v.attrLevel[i] + 1);
                if (info != null && info.consumeGold[i] <= PlayerData.instance.gold)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
