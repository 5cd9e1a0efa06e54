using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Normal levels pay a fixed prize, Gold levels the gold taken, Endless ones the distance.
/// </summary>
public enum LevelType
{
    Normal,
    Gold,
    Endless,
}

public class LevelInfo
{
    public int id;
    public LevelType levelType;
    public int group;
    public int prize;
    /// <summary>
    /// The seconds that a race gives.
    /// </summary>
    public float time;
}

/// <summary>
/// Runs one race of the level scene: its clock, the start countdown, restart and next level.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    /// <summary>
    /// The level that the level scene races when it loads.
    /// </summary>
    public static int levelId = 1;
    private static List<LevelInfo> _levels;

    public LevelInfo curLevel;
    public float time;
    public int goldCollection;

    void Awake()
    {
        instance = this;
        if (_levels == null)
        {
            _levels = ConfigTable.Rows("levels").ConvertAll(row => new LevelInfo
            {
                id = int.Parse(row[0]),
                levelType = (LevelType)Enum.Parse(typeof(LevelType), row[1]),
                group = int.Parse(row[2]),
                prize = int.Parse(row[3]),
                time = float.Parse(row[4]),
            });
        }
        curLevel = _levels.Find(l => l.id == levelId);
        time = curLevel.time;
        GameStateManager.state = GameState.Finished;
    }

    /// <summary>
    /// Waits a frame for HUD.Start to hide the HUD, then shows it and starts the tutorial for a
    /// new player, else the countdown.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        HUD hud = UIManager.instance.hud;
        hud.gameObject.SetActive(true);
        PlayerData.instance.startLevel = true;
        if (PlayerData.instance.newBie)
        {
            hud.StartNewBie(hud.OnContinue);
        }
        else
        {
            hud.OnContinue();
        }
    }

    void Update()
    {
        if (GameStateManager.state == GameState.Running)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = 0;
                GameStateManager.state = GameState.Finished;
                UIManager.instance.hud.GameOver();
            }
        }
        UIManager.instance.hud.ShowRemainTime(true, time);
    }

    public void AddTime(float seconds)
    {
        time += seconds;
    }

    /// <summary>
    /// 3 to 0 show their sprite; below 0 hides it.
    /// </summary>
    public void ShowCountDown(int n)
    {
        HUD hud = UIManager.instance.hud;
        hud.countDown.gameObject.SetActive(n >= 0);
        if (n >= 0)
        {
            hud.countDown.sprite = hud.countDownSprites[n];
        }
        if (n == 3)
        {
            SoundManger.instance.PlayCountDownSound(true);
        }
    }

    public void ResetLevel()
    {
        SceneManager.LoadScene("Level");
    }

    public void GoToNextLevel()
    {
        levelId = Math.Min(levelId + 1, _levels.Count);
        if (!PlayerData.instance.IsUnlock(levelId))
        {
            PlayerData.instance.unlockLevel = levelId;
            PlayerData.instance.Save();
        }
        ResetLevel();
    }
}
