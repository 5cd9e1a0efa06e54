/*
 * End-of-level results screen. Show adds the earned gold and shows the win or fail titles, buttons
 * and cups. It also updates the endless best distance, requests an end-level interstitial, and
 * updates the rating counter and one-time tracking flags, based on whole days since first start.
 * The buttons hand off to LevelManager or load the Garage scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using AlneNor.AD;
using System;

public class UISettlement : MonoBehaviour
{
    public Text txtGold;
    public Text txtDistance;
    public GameObject distanceInfoGO;
    public GameObject btnGarage;
    public GameObject winCup;
    public GameObject failCup;
    public GameObject txtFailTip;

    public GameObject reddot;

    public Transform titleWin;
    public Transform titleFail;
    public Transform restartWin;
    public Transform nextWin;
    public Transform restartFail;
    public Transform nextFail;

    void Start()
    {

    }

    void Update()
    {

    }

    [ComBind]
     public void GoToNextLevel()
    {
        LevelManager.instance.GoToNextLevel();
    }
    [ComBind]
    public void Reset()
    {
        LevelManager.instance.ResetLevel();
    }

    public void Show(bool win, int gold, float distance = 0)
    {
		Adunion4Unity.Instance.ShowFullScreenAd("12");
        // The gold is added every time Show is called, so calling it twice pays twice.
        PlayerData.instance.gold += gold;
        this.gameObject.SetActive(true);
        distanceInfoGO.SetActive(true);

        // Rounded to 2 decimals before the compare and the display: 3.456 becomes 3.46 and is
        // shown as "3.46KM".
        double dis = Math.Round(distance, 2);
        LevelType curLevelType = LevelManager.instance.curLevel.levelType;
        // The best distance changes only in Endless levels and only when the new value is strictly
        // greater.
        if (dis > PlayerData.instance.bestDistance && curLevelType == LevelType.Endless)
        {
            PlayerData.instance.bestDistance = (float)dis;
        }

        txtDistance.text = dis + "KM";
        txtGold.text = gold + string.Empty;

        titleWin.gameObject.SetActive(win);
        titleFail.gameObject.SetActive(!win);

        restartWin.gameObject.SetActive(win);
        nextWin.gameObject.SetActive(win);
        // A failed Gold level shows no restart button.
        restartFail.gameObject.SetActive(!win && curLevelType != LevelType.Gold);

        winCup.SetActive(win);
        failCup.SetActive(!win);
        txtFailTip.SetActive(!win);

        reddot.SetActive(VehicleManager.instance.canLevelUpCurVehicle);

        AdManager.instance.ShowInterstitial(win ? "success" : "fail", AdManager.INTERSECT_CUSTOM_ENDLEVEL, null);

		// Days counts whole days and truncates: 47 hours gives 1.
		int day = (System.DateTime.UtcNow - PlayerData.instance.firstStartTime).Days;
		// Once the rate span has passed, the counter goes up for each settled level in group 3 or
		// later; from the second such level on, a win shows the rate prompt.
		if (day >= PlayerData.instance.rateSpanPassDays && LevelManager.instance.curLevel.group >= 3)
		{
			PlayerData.instance.rateFinishLevelCount++;
			if (PlayerData.instance.rateFinishLevelCount > 1 && win)
			{
				UIManager.instance.hud.ShowRate(false);
			}
		}

        // Days 1 to 5 send one event once; day 0 sends the other only from a group 3 level. Each
        // flag makes its event happen only once.
        if (day >= 1 && day <= 5)
        {
            if (!PlayerData.instance.trackLevelTwice)
            {
                AdManager.instance.curAd.TrackEvent("dtrf9v");
                PlayerData.instance.trackLevelTwice = true;
            }
        }
        else if (day == 0 && !PlayerData.instance.trackLevelFirst && LevelManager.instance.curLevel.group == 3)
        {
            AdManager.instance.curAd.TrackEvent("c8ejdo");
            PlayerData.instance.trackLevelFirst = true;
        }
    }

    public void OpenGarage()
    {
		Adunion4Unity.Instance.ShowFullScreenAd("19");
		AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP);
        SceneManager.LoadScene("Garage");
    }
}
