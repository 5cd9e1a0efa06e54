/*
 * Runs the menus of a fresh game from the Entry scene and checks their texts, flags and saved
 * values after direct button calls, key presses and stepped frames. Ad effects are checked through
 * the lines the ad stub writes to Game.log. Where a result only arrives on a later frame, such as
 * the video reward the ad stub queues with PlayerLoop.NextFrame, the test steps before asserting.
 * DailyPrizeManager is dropped with Game.Forget so its state is read back from PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuFollowsGoldNewbieAndKeys()
    {
        Game.Fresh(newBie: true);
        Game.Load("Entry");
        MainPanel main = Game.Find<MainPanel>();
        // A newbie sees the arrow and no gift button. The coin text follows a change of gold with
        // no frame stepped, and 170 gold does not show tipLevelUp.
        Assert.True(main.newBieArrow.activeSelf);
        Assert.False(main.giftBtn.activeSelf);
        PlayerData.instance.gold = 170;
        Assert.Equal("170", main.txtCoin.text);
        Assert.False(main.tipLevelUp.activeSelf);

        PlayerData.instance.newBie = false;
        main.ClickNext();
        Assert.False(main.giftBtn.activeSelf);
        // Game.Key steps one frame with the key held. The first Escape brings back the gift button
        // and tip; only the second writes the exit line, which comes from Adunion4Unity.ExitGame.
        Game.Key(KeyCode.Escape);
        Assert.True(main.giftBtn.activeSelf);
        Assert.True(main.tipLevelUp.activeSelf);
        Assert.False(Game.Logged("Ad: exit game"));
        Game.Key(KeyCode.Escape);
        Assert.True(Game.Logged("Ad: exit game"));

        main.OpenSettingWnd();
        Assert.True(UIManager.instance.settingWindow.activeSelf);
        main.OpenGarage();
        Assert.NotNull(Game.Find<GaragePanel>());
    }

    [Fact]
    public void FreeGoldVideoCreditsGoldAndGarageWithoutVideoSays57()
    {
        Game.Fresh();
        Game.Load("Entry");
        Game.Find<MainPanel>().OpenFreeGolds();
        // The stub's video finishes on the next frame, so the gold is credited only after this
        // Step. FREE_GOLDS is 100, as the coin text shows.
        UIManager.instance.freeGoldsWnd.OnDoSth();
        Assert.False(UIManager.instance.freeGoldsWnd.gameObject.activeSelf);
        PlayerLoop.Step();
        Assert.Equal(AdManager.FREE_GOLDS, PlayerData.instance.gold);
        Assert.Equal("100", Game.Find<MainPanel>().txtCoin.text);

        Game.Load("Garage");
        // Replacing curAd after the scene has loaded makes HasVideo false. After half a second of
        // frames the gold is unchanged and the message window shows text 57.
        AdManager.instance.curAd = new NoVideoAd();
        Game.Find<GaragePanel>().OpenFreeGolds();
        UIManager.instance.freeGoldsWnd.OnDoSth();
        PlayerLoop.Run(0.5f);
        Assert.Equal(AdManager.FREE_GOLDS, PlayerData.instance.gold);
        Assert.Equal(Language.instance.GetText(57), UIManager.instance.commonWnd.txtContent.text);
    }

    [Fact]
    public void StartInterstitialOncePerRunAndVehicleSprite()
    {
        Game.Fresh();
        // The entry scene is loaded twice with the flag cleared. Splitting the log on the
        // full-screen line gives 2 pieces, so the ad is logged exactly once.
        UISelectGarage.showStartInterstitial = false;
        Game.Load("Entry");
        Game.Load("Entry");
        Assert.Equal(2, Game.log.ToString().Split("Ad: full screen 10").Length);
        UISelectGarage select = Game.Find<UISelectGarage>();
        Assert.Same(select.vehicleSprites[0], select.selectGarage.sprite);
    }

    [Fact]
    public void DailyPrizeRowsAndTake()
    {
        Game.Fresh();
        Game.Load("Entry");
        MainPanel main = Game.Find<MainPanel>();
        Assert.Equal(Color.white, main.giftBtn.GetComponent<Image>().color);
        main.OpenDailyPanel();
        // This Step runs the opened panel's first frame before its rows are read.
        PlayerLoop.Step();
        UIDailyItem[] rows = main.dailyPanel.GetComponentsInChildren<UIDailyItem>();
        Assert.True(rows[0].btnTake.GetComponent<Button>().interactable);
        Assert.False(rows[1].btnTake.GetComponent<Button>().interactable);

        // Taking the first row gives 100 gold, closes the panel and grays the gift button;
        // haveDailyPrize then reads 2.
        rows[0].OnTake();
        Assert.Equal(100, PlayerData.instance.gold);
        Assert.True(rows[0].takenFlag.activeSelf);
        Assert.False(main.dailyPanel.activeSelf);
        Assert.Equal(Color.gray, main.giftBtn.GetComponent<Image>().color);
        Assert.Equal(2, DailyPrizeManager.instance.haveDailyPrize);

        // The A key on the open panel keeps the player's saved data.
        main.OpenDailyPanel();
        // After the A key, forgetting the manager makes it reload from PlayerPrefs, so reading 2
        // shows the saved state was kept.
        Game.Key(KeyCode.A);
        Game.Forget(typeof(DailyPrizeManager));
        Assert.Equal(2, DailyPrizeManager.instance.haveDailyPrize);
    }

    [Fact]
    public void DailyPrizeStatesOverDays()
    {
        Game.Fresh();
        // The prefs are set before the first instance read, because a forgotten manager loads them
        // on its next use. Fresh clears them between the two cases.
        PlayerPrefs.SetInt("dailyTaken", 7);
        Assert.Equal(0, DailyPrizeManager.instance.haveDailyPrize);
        Game.Fresh();
        PlayerPrefs.SetInt("dailyTaken", 2);
        // With two prizes taken and the last take dated yesterday, days 2, 3 and 4 give 0, 1 and
        // 2, and haveDailyPrize is 1. Taking 4 leaves it at 2, while taking 3 turns it to 0 and
        // haveDailyPrize to 2.
        PlayerPrefs.SetString("dailyDay", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        DailyPrizeManager daily = DailyPrizeManager.instance;
        Assert.Equal(new[] { 0, 1, 2 }, Array.ConvertAll(new[] { 2, 3, 4 }, daily.CanTakeDailyPrize));
        Assert.Equal(1, daily.haveDailyPrize);
        daily.TakeDailyPrize(4);
        Assert.Equal(2, daily.CanTakeDailyPrize(4));
        daily.TakeDailyPrize(3);
        Assert.Equal(new[] { 0, 2 }, Array.ConvertAll(new[] { 3, 4 }, daily.CanTakeDailyPrize));
        Assert.Equal(2, daily.haveDailyPrize);
    }

    [Fact]
    public void SettingsToggleMusicAndControlTypeReachesHud()
    {
        Game.Fresh();
        Game.Load("Entry");
        MusicManager music = Game.Find<MusicManager>();
        Assert.True(music.music.isPlaying);
        UISetting setting = Game.Find<UISetting>();
        // Gyroscope is set before the window opens, and the Step lets the window show operation
        // icon 1.
        GameStateManager.controllerType = ControllerType.Gyroscope;
        Game.Find<MainPanel>().OpenSettingWnd();
        PlayerLoop.Step();
        Assert.Equal(ControllerType.Gyroscope, GameStateManager.controllerType);
        Assert.Same(setting.operationTypeSprites[1], setting.operationIcon.sprite);
        setting.OnToggleMusic();
        Assert.False(music.music.isPlaying);
        Assert.Equal("OFF", setting.txtMusic.text);
        setting.OnToggleMusic();
        Assert.True(music.music.isPlaying);
        setting.OnToggleSound();
        Assert.Equal("OFF", setting.txtSound.text);

        // Choosing touch and confirming shows preview and icon sprite 0 and text 56.
        setting.touch.isOn = true;
        setting.OnChangeTouchType(true);
        setting.OnSelect();
        Assert.Same(setting.operationPreviewSprites[0], setting.operationPreview.sprite);
        Assert.Same(setting.operationTypeSprites[0], setting.operationIcon.sprite);
        Assert.Equal(Language.instance.GetText(56), setting.operationTxt.text);

        // In the race the HUD shows touch mode. Changing controllerType switches it to tilt mode
        // with no frame stepped in between.
        HUD hud = Game.Race();
        Assert.True(hud.touchMode.activeSelf);
        GameStateManager.controllerType = ControllerType.Gyroscope;
        Assert.True(hud.tiltMode.activeSelf);
        Assert.False(hud.touchMode.activeSelf);
    }

    [Fact]
    public void MessageWindowConfirmRunsActionAndCloses()
    {
        Game.Fresh();
        Game.Load("Entry");
        UICommonWnd wnd = UIManager.instance.commonWnd;
        int runs = 0;
        // Message 22 reads "Time is up!". OnDoSth runs the action once and hides the window, while
        // OnCancle hides it without running the action.
        wnd.Show(22, () => runs++);
        Assert.Equal("Time is up!", wnd.txtContent.text);
        wnd.OnDoSth();
        Assert.Equal(1, runs);
        Assert.False(wnd.gameObject.activeSelf);
        wnd.Show(50, () => runs++);
        wnd.OnCancle();
        Assert.Equal(1, runs);
        Assert.False(wnd.gameObject.activeSelf);
    }
}
