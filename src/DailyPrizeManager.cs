/*
 * Hands out the prize table's rows one a day in table order. The count taken and the local date of
 * the last take, both saved in PlayerPrefs, decide each row's state, and TakeDailyPrize advances
 * them and raises onGetPrize without adding gold itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyPrizeItem
{
    public int id;
    public string title;
    public int gold;
}

/// <summary>
/// One prize a day, taken in the order of the prize table.
/// </summary>
public class DailyPrizeManager
{
    private static DailyPrizeManager _instance;
    public static DailyPrizeManager instance { get { return _instance ?? (_instance = new DailyPrizeManager()); } }

    public List<DailyPrizeItem> dailyPrizeList = new List<DailyPrizeItem>();
    public Action onGetPrize;
    private int _takenCount;
    private string _lastTakeDay;

    private DailyPrizeManager()
    {
        foreach (string[] row in ConfigTable.Rows("dailyprizes"))
        {
            dailyPrizeList.Add(new DailyPrizeItem { id = int.Parse(row[0]), title = row[1], gold = int.Parse(row[2]) });
        }
        _takenCount = PlayerPrefs.GetInt("dailyTaken", 0);
        _lastTakeDay = PlayerPrefs.GetString("dailyDay", string.Empty);
    }

    private static string today
    {
        // A local date string, so a new prize opens at local midnight.
        get { return DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    /// <summary>
    /// 0 taken, 1 can be taken now, 2 not yet.
    /// </summary>
    public int CanTakeDailyPrize(int id)
    {
        int index = dailyPrizeList.FindIndex(p => p.id == id);
        // With two taken, index 1 gives 0, index 2 gives 1 unless a prize was taken today, and
        // index 3 gives 2; an unknown id has index -1, which reads as taken once any prize is.
        if (index < _takenCount)
        {
            return 0;
        }
        return index == _takenCount && _lastTakeDay != today ? 1 : 2;
    }

    /// <summary>
    /// 0 none left, 1 one can be taken today, 2 today's is taken.
    /// </summary>
    public int haveDailyPrize
    {
        get
        {
            if (_takenCount >= dailyPrizeList.Count)
            {
                return 0;
            }
            return _lastTakeDay == today ? 2 : 1;
        }
    }

    public void TakeDailyPrize(int id)
    {
        // Only the next row in order, on a new day, can be taken.
        if (CanTakeDailyPrize(id) != 1)
        {
            return;
        }
        _takenCount++;
        _lastTakeDay = today;
        PlayerPrefs.SetInt("dailyTaken", _takenCount);
        PlayerPrefs.SetString("dailyDay", _lastTakeDay);
        if (onGetPrize != null)
        {
            onGetPrize();
        }
    }
}
