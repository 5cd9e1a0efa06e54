/*
 * Drives the garage panel of a fresh game that starts with a chosen amount of gold. After each
 * direct button call, it checks the gold, vehicle and attribute levels that PlayerData holds, with
 * no frame stepped. Game.Forget(typeof(PlayerData)) drops the singleton, so the next read comes
 * back from PlayerPrefs and shows what was saved.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    static GaragePanel Garage(int gold)
    {
        Game.Fresh();
        PlayerData.instance.gold = gold;
        Game.Load("Garage");
        return Game.Find<GaragePanel>();
    }

    [Fact]
    public void BrowseBuyUseUpgradeAndBack()
    {
        // With 2500 gold, Storm (the second vehicle) costs 2000 and leaves the 500 the asserts
        // expect. btnBuyDot is expected on here, and off for Blaze in the test with only 50 gold.
        GaragePanel garage = Garage(2500);
        garage.OnNext();
        Assert.Equal("Storm", garage.txtName.text);
        Assert.True(garage.btnBuyDot.activeSelf);
        garage.OnBuy();
        Assert.Equal(500, PlayerData.instance.gold);
        Assert.Equal("500", garage.txtGold.text);
        Assert.False(garage.btnBuy.activeSelf);
        garage.OnUse();
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.True(garage.useFlag.activeSelf);

        // Raising attribute 1 from level 1 to 2 costs 160 and leaves 340. The upgrade button then
        // shows 320, the price of the next step.
        garage.OnLevelUp(1);
        Assert.Equal(500 - 160, PlayerData.instance.gold);
        Assert.Equal(2, (int)PlayerData.instance.GetBoughtVehicle(2).attrLevel[1]);
        Assert.Equal("320", garage.upgradeItems[1].txtGold.text);

        Game.Key(KeyCode.Escape);
        Assert.NotNull(Game.Find<MainPanel>());

        // Once forgotten, PlayerData is rebuilt from PlayerPrefs, so the gold of 340, the chosen
        // vehicle and the attribute value 72 must all have been saved.
        Game.Forget(typeof(PlayerData));
        Assert.Equal(340, PlayerData.instance.gold);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.Equal(72, (int)PlayerData.instance.GetBoughtVehicle(2).attr[1]);
    }

    [Fact]
    public void LevelUpArithmeticUpToTheTopLevel()
    {
        GaragePanel garage = Garage(100000);
        // Level L costs 100 × (L − 1). Levels 2 to 10 therefore cost 100 × (1 + 2 + … + 9) = 4500,
        // the 100 × 45 checked after the loop.
        for (int level = 2; level <= 10; level++)
        {
            garage.OnLevelUp(0);
            // Scout's speed: start 100, max 200, so each level adds 10.
            Assert.Equal(100 + 10 * level, (int)PlayerData.instance.GetBoughtVehicle(1).attr[0]);
        }
        Assert.Equal(100000 - 100 * 45, PlayerData.instance.gold);
        Assert.Equal("<color=#FEB201FF>200</color>/200", garage.attrBars[0].txtDesc.text);
        // At level 10 the attribute is at its top: the bar reads 200/200 and the upgrade item
        // shows maxFlag. One more OnLevelUp then charges nothing.
        Assert.True(garage.upgradeItems[0].maxFlag.activeSelf);
        garage.OnLevelUp(0);
        Assert.Equal(100000 - 100 * 45, PlayerData.instance.gold);
    }

    [Fact]
    public void EndsStayAndShortGoldOffersFreeGold()
    {
        // With 50 gold, OnPrev on the first vehicle stays on Scout. Blaze, three steps on, can't
        // be bought: nothing is bought and the free-gold window opens instead.
        GaragePanel garage = Garage(50);
        garage.OnPrev();
        Assert.Equal("Scout", garage.txtName.text);
        garage.OnNext();
        garage.OnNext();
        garage.OnNext();
        Assert.Equal("Blaze", garage.txtName.text);
        Assert.False(garage.btnBuyDot.activeSelf);
        garage.OnBuy();
        Assert.Null(PlayerData.instance.GetBoughtVehicle(3));
        Assert.True(UIManager.instance.freeGoldsWnd.gameObject.activeSelf);

        garage.OnPrev();
        garage.OnPrev();
        // The window is closed first so that the last assert sees it reopened by the failed
        // upgrade, with the gold still at 50.
        UIManager.instance.freeGoldsWnd.OnCancle();
        garage.OnLevelUp(0);
        Assert.Equal(50, PlayerData.instance.gold);
        Assert.True(UIManager.instance.freeGoldsWnd.gameObject.activeSelf);
    }
}
