using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset shared by the shop and the driving scene. The shop fills it with the loaded tables and the
/// chosen train; the driving scene reads the train's stats and the speed signs from it.
/// </summary>
public class Saver : ScriptableObject
{
    public int[][] sign;
    public Sign[] signOriginal;
    public ParamValues[] paramValues;
    public ParametrsStats[] paramStats;
    public CapacityValues[] capacityStats;
    public ShopItemStats[] loadStats;
    public GoodsInfo[] goods;

    public int trainIndex;
    public ShopTrainObj selectedTrain;
    public int startPoint;
    public int locationIndex;

    /// <summary>
    /// Puts the tables into the first save cell of SaveManager and writes campain.xml. The cell is
    /// created when the container holds none.
    /// </summary>
    public void SaveFile()
    {
        SaveContainer data = SaveManager.Instance.saveData;
        if (data.campainSaver.Length < 1)
        {
            data.campainSaver = new SaveCell[] { new SaveCell() };
        }

        SaveCell cell = data.campainSaver[0];
        cell.paramValues = paramValues;
        cell.signOriginal = signOriginal;
        cell.loadStats = loadStats;
        cell.capacityStats = capacityStats;
        cell.paramStats = paramStats;

        SaveManager.Instance.SaveData();
    }

    /// <summary>
    /// Sign indices (0 = signA ... 4 = signE) whose value is 1 in the row for the player's level:
    /// the last row whose level is not above GameManager.lvl.
    /// </summary>
    public List<int> GetPossibleSign()
    {
        Sign row = signOriginal[0];
        for (int i = 0; i < signOriginal.Length; i++)
        {
            if (signOriginal[i].level <= GameManager.lvl)
            {
                row = signOriginal[i];
            }
        }

        List<int> result = new List<int>();
        int[] values = { row.signA, row.signB, row.signC, row.signD, row.signE };
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] == 1)
            {
                result.Add(i);
            }
        }
        return result;
    }

    /// <summary>
    /// Fills the train stats from the selected train's levels, resets the current status and builds
    /// the durability tables. carriageCount is the number of wagons (carriedge - 1, the locomotive
    /// not counted), as InstanceManager builds carriageCount + 1 units.
    /// </summary>
    public void SetValues()
    {
        TrainStast stats = TrainStastController.Instance.stats;
        stats.speedMax = GetValues("Speed").speed;
        stats.acceleration = GetValues("Acceleration").acceleration;
        stats.brakepower = GetValues("Brake").breaks;
        stats.carriageCount = GetValues("Count").carriedge - 1;

        // One capacity per wagon, each from its own "Train" + i level.
        stats.totalCapacity = 0;
        for (int i = 0; i < stats.carriageCount; i++)
        {
            stats.totalCapacity += GetValues("Train" + i).capacity;
        }

        stats.durability = 100 + 20 * selectedTrain.GetParamById("Durability").lvlUp;

        TrainStastController.Instance.SetStartStatusValue();

        TrainContol.Instance.durabilityManager.GenerateStartTable();
        TrainContol.Instance.durabilityManager.GenerateAngleTable();
    }

    /// <summary>
    /// The paramValues row for the level of the selected train's parameter.
    /// </summary>
    ParamValues GetValues(string id)
    {
        return paramValues[selectedTrain.GetParamById(id).lvlUp];
    }
}
