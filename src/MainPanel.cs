/*
 * Drives the main menu. Start plays music if it is enabled, shows the player's gold in txtCoin and
 * keeps it current through PlayerData's onChangeGold callback, and sets the newcomer arrows. It
 * also makes the daily prize callback grey out the gift button. RefreshIcon sets which buttons are
 * shown from the newcomer flag, vehicle upgrade availability and daily prize status; it runs at
 * Start and again whenever the level list is left, through Escape or HideBanner. OnDestroy clears
 * the gold callback that Start installed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using AlneNor.AD;

public class MainPanel : MonoBehaviour
{
    public Text txtCoin;
    private Animator _curAnimator;
    public AnimationTools animtionTools;
    public GameObject newBieArrow;
	public GameObject newBieArrow1;
    public GameObject tipLevelUp;
    public GameObject dailyPanel;
    public GameObject giftBtn;
    public GameObject challengeGo;

    public GameObject newBieBtn;
    public GameObject newBieLevel;

    /// <summary>
    /// Keeps the daily panel from opening on its own more than once per MainPanel instance, since
    /// RefreshIcon runs again every time the level list closes.
    /// </summary>
    private bool _shownDailyPanel;

    void Start()
    {
        if (GameStateManager.enableMusic)
        {
            MusicManager.instance.PlayMusic();
        }

        txtCoin.text = PlayerData.instance.gold + string.Empty;
        // The lambda ignores its argument and reads gold from PlayerData again; it captures this
        // panel, which is why OnDestroy sets the callback back to null.
        PlayerData.instance.onChangeGold = (gold)=>
        {
            txtCoin.text = PlayerData.instance.gold + string.Empty;
        };

        if (PlayerData.instance.newBie)
        {
            newBieArrow.SetActive(true);
			newBieArrow1.SetActive( true );
        }
        else
        {
            newBieArrow.SetActive(false);
			newBieArrow1.SetActive( false );
        }

        PlayerData.instance.enterGame = true;
        _curAnimator = this.gameObject.GetComponent<Animator>();

        // Taking a prize gives the gift button the same grey look that status 2 gets in
        // RefreshIcon.
        DailyPrizeManager.instance.onGetPrize = ()=>
        {
            giftBtn.GetComponent<Image>().color = Color.gray;
            giftBtn.GetComponentInChildren<Text>().color = Color.gray;
        };

        RefreshIcon();
		AdManager.instance.curAd.SetNotificationText(Language.instance.GetText(61), Language.instance.GetText(62), Language.instance.GetText(63));
    }

    void RefreshIcon()
    {
        tipLevelUp.SetActive(VehicleManager.instance.canLevelUpCurVehicle && !PlayerData.instance.newBie);
        // haveDailyPrize has three handled states: 0 hides the button, 1 shows it white and may
        // open the daily panel, and 2 shows it grey; any other nonzero value shows the button
        // without changing its colour.
        int dailyRes = DailyPrizeManager.instance.haveDailyPrize;
        giftBtn.SetActive(dailyRes != 0 && !PlayerData.instance.newBie);
        if (dailyRes == 1)
        {
            giftBtn.GetComponent<Image>().color = Color.white;
            giftBtn.GetComponentInChildren<Text>(true).color = Color.white;

            // Opens on its own only when startLevel is set, and at most once per panel because of
            // _shownDailyPanel.
            if (PlayerData.instance.startLevel && !_shownDailyPanel)
            {
                OpenDailyPanel();
                _shownDailyPanel = true;
            }
        }
        else if (dailyRes == 2)
        {
            giftBtn.GetComponent<Image>().color = Color.gray;
            giftBtn.GetComponentInChildren<Text>(true).color = Color.gray;
        }

        challengeGo.SetActive(!PlayerData.instance.newBie);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While animator layer 0 is in the MainPanel-LevelIn state, Escape backs out of the
            // level list and restores the icons that ClickNext hid; in any other state it asks the
            // ad layer for the exit prompt.
            if (_curAnimator.GetCurrentAnimatorStateInfo(0).IsName("MainPanel-LevelIn"))
            {
				AdManager.instance.curAd.HideBanner();
				Adunion4Unity.Instance.ShowFullScreenAd("18");
				RefreshIcon();
                _curAnimator.SetTrigger("HideLevel");
            }
            else
            {
                AdManager.instance.curAd.ShowExit();
            }
        }
    }

    void OnDestroy()
    {
        PlayerData.instance.onChangeGold = null;
    }

    [ComBind]
    public void OpenGarage()
    {
		Adunion4Unity.Instance.ShowFullScreenAd("15");
		AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP);
        SceneManager.LoadScene("Garage");
    }

    [ComBind]
    public void OpenFreeGolds()
    {
        UIManager.instance.freeGoldsWnd.Show(string.Empty, () =>
        {
            Umeng.Analytics.Event("PlayVideo", "ADDMONEY");
            AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, (code) =>
            {
            });
        });
    }

    [ComBind]
    public void OpenSettingWnd()
    {
        UIManager.instance.settingWindow.SetActive(true);
    }
	[ComBind]
	public void ShowBanner(){
		AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP);
	}
    /// <summary>
    /// Repeats the ad and RefreshIcon steps of the Escape branch but does not fire the HideLevel
    /// trigger.
    /// </summary>
    public void HideBanner()
    {
		Adunion4Unity.Instance.ShowFullScreenAd("18");
		AdManager.instance.curAd.HideBanner();
		RefreshIcon();
    }

    public void OpenDailyPanel()
    {
        dailyPanel.SetActive(true);
    }

    /// <summary>
    /// Hides the gift and challenge buttons while the level list is shown; a later RefreshIcon
    /// shows them again.
    /// </summary>
    public void ClickNext()
    {
		Adunion4Unity.Instance.ShowFullScreenAd("17");
		this.gameObject.GetComponent<AnimationTools>().Trigger("ShowLevel");
		AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP);
        giftBtn.SetActive(false);
        challengeGo.SetActive(false);
    }

    public void ClickNewBieStart()
    {
        newBieBtn.SetActive(false);
        newBieLevel.SetActive(true);
    }
}
