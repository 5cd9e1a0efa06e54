/*
 * Plays the race scene through Game.Race and simulated input, checking the HUD, pause and
 * countdown, game over and revive, settlement pay and buttons, and the newbie tutorial. Axes in
 * Input.axes are set before a run and reset to zero after, so later steps see no input. The level
 * clock counts down, and time moves only through PlayerLoop, so each assertion's range reflects
 * the seconds run up to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void HudShowsSpeedAndTimeAndPausesAndLeaves()
    {
        Game.Fresh();
        HUD hud = Game.Race();
        Assert.Equal(GameState.Running, GameStateManager.state);
        // Full throttle for two simulated seconds.
        Input.axes["Vertical"] = 1;
        PlayerLoop.Run(2);
        Input.axes["Vertical"] = 0;
        // Scout gains 5 m/s each second: 10 m/s is 36 km/h.
        Assert.InRange(int.Parse(hud.txtSpeed.text), 35, 37);
        string time = hud.txtTime.text;
        // The time text is the level clock with one decimal place.
        Assert.Equal(string.Format("{0:F1}", LevelManager.instance.time), time);
        // Two seconds of racing leave the clock between 57.5 and 58.
        Assert.InRange(LevelManager.instance.time, 57.5f, 58);

        Game.Key(KeyCode.Escape);
        Assert.True(hud.pausePanel.gameObject.activeSelf);
        PlayerLoop.Run(3);
        // The time text does not change while paused.
        Assert.Equal(time, hud.txtTime.text);
        hud.OnContinue();
        PlayerLoop.Run(4.9f);
        // After continuing, the state reads Finished during the countdown of about five seconds.
        Assert.Equal(GameState.Finished, GameStateManager.state);
        PlayerLoop.Run(0.2f);
        Assert.Equal(GameState.Running, GameStateManager.state);
        // At 5.1 seconds racing resumes and the countdown display is hidden.
        Assert.False(hud.countDown.gameObject.activeSelf);

        // An application pause opens the pause panel just as Escape does.
        hud.gameObject.SendMessage("OnApplicationPause", true);
        Assert.True(hud.pausePanel.gameObject.activeSelf);
        hud.BackToEntryScene();
        // Leaving the race restores a time scale of 1.
        Assert.Equal(1, Time.timeScale);
        PlayerLoop.Step();
        // One step lets the entry scene start and fill the coin text.
        Assert.Equal("100", Game.Find<MainPanel>().txtCoin.text);
    }

    [Fact]
    public void GameOverReviveByVideoThenSettlementAfterEightSeconds()
    {
        Game.Fresh();
        HUD hud = Game.Race();
        while (!hud.gameOverPanel.gameObject.activeSelf) PlayerLoop.Step();
        Assert.Equal(Language.instance.GetText(22), hud.txtGameOverTitle.text);
        PlayerLoop.Run(2.5f);
        // After 2.5 seconds the countdown bar's width sits between 270 and 290.
        Assert.InRange(hud.reciprocalBar.rectTransform.sizeDelta.x, 270, 290);

        hud.OnPlayVideo();
        PlayerLoop.Run(0.2f);
        // A video revive sets the clock to about ten seconds.
        Assert.InRange(LevelManager.instance.time, 9.9f, 10.1f);
        PlayerLoop.Run(1);
        Assert.False(hud.gameOverPanel.gameObject.activeSelf);
        Assert.Equal(GameState.Running, GameStateManager.state);
        // The revive is recorded in reviveCount.
        Assert.Equal(1, PlayerData.instance.reviveCount);

        while (!hud.gameOverPanel.gameObject.activeSelf) PlayerLoop.Step();
        PlayerLoop.Run(7.9f);
        // On the second game over the panel stays up for nearly eight seconds, then closes by 8.1
        // seconds.
        Assert.True(hud.gameOverPanel.gameObject.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.False(hud.gameOverPanel.gameObject.activeSelf);
        Assert.False(hud.settlement.gameObject.activeSelf);
        PlayerLoop.Run(1);
        // The settlement follows about a second after the panel closes.
        Assert.True(hud.settlement.gameObject.activeSelf);
    }

    [Fact]
    public void CrashOutsideEndlessRevivesItselfWithThreeSecondsOff()
    {
        Game.Fresh();
        HUD hud = Game.Race();
        BikeControlEx.instance.crash = true;
        hud.PlayCrashEffect();
        float time = LevelManager.instance.time;
        // Passing true makes the HUD revive by itself after about three seconds instead of waiting
        // on the player.
        hud.GameOver(true);
        PlayerLoop.Run(3.1f);
        // 3.1 seconds of racing and the 3 taken off.
        Assert.InRange(LevelManager.instance.time, time - 6.2f, time - 6);
        // The revive also clears the crash effect and the crash flag.
        Assert.False(hud.effect.gameObject.activeSelf);
        Assert.False(BikeControlEx.instance.crash);
        Assert.False(hud.gameOverPanel.gameObject.activeSelf);
        Assert.Equal(GameState.Running, GameStateManager.state);
    }

    [Theory]
    [InlineData(1, 100)]
    [InlineData(2, 30)]
    [InlineData(3, 25)]
    public void SettlementPaysByLevelType(int level, int prize)
    {
        Game.Fresh();
        HUD hud = Game.Race(level);
        LevelManager.instance.goldCollection = 30;
        // posZ of 2500 is recorded as a best distance of 2.5, but only on level 3.
        BikeControlEx.instance.posZ = 2500;
        hud.OnEnd();
        PlayerLoop.Run(1.1f);
        Assert.Equal(prize, PlayerData.instance.gold);
        // The settlement shows the same amount that was paid.
        Assert.Equal(prize + "", hud.settlement.txtGold.text);
        Assert.Equal(level == 3 ? 2.5f : 0, PlayerData.instance.bestDistance);
    }

    [Fact]
    public void SettlementButtonsRatePromptAndTrackingOnce()
    {
        Game.Fresh();
        UISettlement settlement = Game.Race(5).settlement;
        // A first start three days back lets the rate prompt appear.
        PlayerData.instance.firstStartTime = System.DateTime.UtcNow.AddDays(-3);
        settlement.Show(false, 0);
        // A fail shows neither the next-level button nor, on level 5, the restart button.
        Assert.False(settlement.nextWin.gameObject.activeSelf);
        Assert.False(settlement.restartFail.gameObject.activeSelf);
        Assert.False(Game.Logged("+++show rate"));
        settlement.Show(true, 0);
        Assert.True(settlement.nextWin.gameObject.activeSelf);
        Assert.True(settlement.titleWin.gameObject.activeSelf);
        // A win raises the finished-level count for the rate prompt to 2, logs the prompt and sets
        // trackLevelTwice.
        Assert.Equal(2, PlayerData.instance.rateFinishLevelCount);
        Assert.True(Game.Logged("+++show rate"));
        Assert.True(PlayerData.instance.trackLevelTwice);

        settlement.GoToNextLevel();
        // Next level moves to level 6 and unlocks it.
        Assert.Equal(6, LevelManager.instance.curLevel.id);
        Assert.True(PlayerData.instance.IsUnlock(6));
        settlement = Game.Race(6).settlement;
        settlement.Show(false, 0);
        Assert.True(settlement.restartFail.gameObject.activeSelf);
        settlement.Reset();
        // Restarting keeps the current level.
        Assert.Equal(6, LevelManager.instance.curLevel.id);
        Game.Find<UISettlement>().OpenGarage();
        Assert.NotNull(Game.Find<GaragePanel>());
    }

    [Fact]
    public void HudPublicCalls()
    {
        Game.Fresh();
        HUD hud = Game.Race();
        // The end flag's x of 300 sets the scale for the progress markers.
        hud.endFlag.anchoredPosition = new Vector2(300, 0);
        hud.InitProgress(true, new List<float> { 0.25f, 0.5f });
        // RefreshFlag(1) lights the first flag and leaves the second off.
        hud.RefreshFlag(1);
        Assert.Equal(-174.5f, hud.progressBar.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Same(hud.flagOn, hud.progressBar.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Same(hud.flagOff, hud.progressBar.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite);
        hud.UpdateCursor(0.75f);
        // A progress of 0.75 puts the cursor at x 150.
        Assert.Equal(150, hud.cursor.anchoredPosition.x);

        hud.goldGO.transform.position = new Vector3(0, 300, 0);
        LevelManager.instance.goldCollection = 7;
        hud.PlayGoldEffect(new Vector3(0, 0, 0));
        hud.PlayFloatEffect(0);
        hud.ShowQuestTip();
        // The gold text updates at once, before the effect ends.
        Assert.Equal("7", hud.txtGold.text);
        PlayerLoop.Run(1);
        Transform gold = hud.spawnPool.transform.GetChild(0);
        Assert.True(gold.gameObject.activeSelf);
        // One second in, the pooled gold is still flying and the gold text is enlarged.
        Assert.True(hud.txtGold.transform.localScale.x > 1);
        PlayerLoop.Run(1.1f);
        Assert.False(gold.gameObject.activeSelf);
        // By 2.1 seconds the gold is back in the pool, the text scale is 1 again and the float
        // text is hidden.
        Assert.Equal(1, hud.txtGold.transform.localScale.x);
        Assert.False(hud.txtFloat.gameObject.activeSelf);
        PlayerLoop.Run(6);
        Assert.False(hud.questTipGo.activeSelf);
        // The quest tip has gone by about 8.1 seconds and the progress info shows in its place.
        Assert.True(hud.infoProgressGo.activeSelf);

        hud.OpenSettingPanel();
        Assert.True(Game.Logged("Ad: more games"));
        PlayerData.instance.rateFinishLevelCount = 3;
        // Closing the rate prompt resets its count to zero.
        hud.OnCloseRate();
        Assert.Equal(0, PlayerData.instance.rateFinishLevelCount);
        hud.gameOverPanel.gameObject.SetActive(true);
        hud.Close();
        PlayerLoop.Run(1.1f);
        // Close hides both the game-over panel and the settlement within 1.1 seconds.
        Assert.False(hud.gameOverPanel.gameObject.activeSelf);
        Assert.False(hud.settlement.gameObject.activeSelf);
    }

    [Fact]
    public void NewbieTutorialStepsOnInputThenCountdown()
    {
        // newBie: true starts with the tutorial flag set, so the level opens on the tutorial.
        Game.Fresh(newBie: true);
        Game.Load("Level", 0.2f);
        UINewBie newBie = Game.Find<UINewBie>();
        Assert.True(newBie.gameObject.activeSelf);
        Input.axes["Horizontal"] = -0.5f;
        PlayerLoop.Run(3.1f);
        Input.axes["Horizontal"] = 0;
        // Steering left for 3.1 seconds moves the tutorial to the right-hand step.
        Assert.True(newBie.rightGO.activeSelf);
        PlayerLoop.Run(3.7f);
        Assert.False(newBie.leftGO.activeSelf);
        PlayerLoop.Run(0.5f);
        // The left hint is off 6.8 seconds in and back on half a second later.
        Assert.True(newBie.leftGO.activeSelf);
        Input.axes["Vertical"] = -1;
        PlayerLoop.Run(3.1f);
        Input.axes["Vertical"] = 0;
        Assert.False(newBie.leftGO.activeSelf);
        // Braking for 3.1 seconds ends the tutorial and clears the newbie flag.
        Assert.False(PlayerData.instance.newBie);
        PlayerLoop.Run(5.1f);
        // The countdown that follows puts the game in Running within 5.1 seconds.
        Assert.Equal(GameState.Running, GameStateManager.state);
    }
}
