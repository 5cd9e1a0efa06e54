/*
 * Runs the in-race overlay. It shows speed, time, distance, gold and progress flags, and runs the
 * pause, resume countdown, crash and timeout revive, and settlement flow. _state times the revive
 * offer: Update advances it each frame, GameOver's coroutine enters ReviveTick, and unless
 * OnPlayVideo takes the revive, the offer expires into settlement through OnEnd. Pausing freezes
 * Time.timeScale and sets the shared game state to Finished. OnContinue restores the time scale,
 * and CountDown sets the state back to Running after a visible countdown. Gold pickups fly as
 * pooled objects toward the gold counter, and Update despawns them when they arrive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class HUD : MonoBehaviour {
    public enum HUDState {
        Default,
        ReviveTick,
        ShowSettlement,
    }

    /// <summary>
    /// Only Update reads it. InnerGameOver sets ReviveTick; OnPlayVideo and Update move it back to
    /// Default.
    /// </summary>
    HUDState _state;

    public Text txtSpeed;
    public Text txtTime;
    public RectTransform cursor;
    public Text txtSpeedTime;

    public GameObject progressBar;
    public Transform progressFlag;
    public Sprite flagOn;
    public Sprite flagOff;
    private List<Image> _imgFlags = new List<Image>();

    public Text txtExtra;
    public Text txtExtraLabel;


    public Transform pausePanel;
    public Transform gameOverPanel;
    public UISettlement settlement;

    public Sprite[] crashSprites;
    public Sprite[] countDownSprites;


    public Image effect;
    public Image countDown;

    public GameObject speedTimeGO;
    public GameObject distanceGO;
    public GameObject remainTimeGO;
    public GameObject bestDistanceGO;
    public GameObject goldGO;
    public GameObject speedRearchGO;
    public GameObject levelInfoGO;
    public GameObject steerGO;
    public GameObject questTipGo;
    public GameObject infoProgressGo;
    public GameObject windGo;
    public GameObject progressHeader;
    public GameObject rateGO;

    public Image reciprocalBar;

    public Text txtDistance;
    public Text txtBestDistance;
    public Text txtFloat;
    public Text txtGold;
    public Text txtGameOverTitle;
    public Text txtQuestTip;
    public Text txtLevelInfo;

    /// <summary>
    /// Set once the pause panel opens; BackToEntryScene checks it to restore the time scale before
    /// leaving.
    /// </summary>
    private bool _isPanelPauseActive = false;
    /// <summary>
    /// The next number CountDown shows; OnContinue resets it to 3.
    /// </summary>
    private int _countDownTime = 3;

    public SpawnPool spawnPool;

    public GameObject touchMode;
    public GameObject tiltMode;

    public UINewBie uiNewBiew;
    public RectTransform endFlag;


    public RectTransform  nativeAdPoint;

    /// <summary>
    /// The negative start value marks the native ad position as not yet read; OnPause caches it on
    /// first use.
    /// </summary>
    private float _nativePosY = -1000;

    void Start() {
        // Registers itself with UIManager and starts hidden, so other code must activate it.
        UIManager.instance.hud = this;
        gameObject.SetActive(false);
        touchMode.SetActive(GameStateManager.controllerType == ControllerType.Touch);
        tiltMode.SetActive(GameStateManager.controllerType == ControllerType.GSensor);
        // Assignment replaces any previous handler; OnDestroy clears it so the static callback no
        // longer reaches this HUD.
        GameStateManager.onChangeControllerType = delegate() {
            steerGO.SetActive(GameStateManager.controllerType == ControllerType.Touch);
            touchMode.SetActive(GameStateManager.controllerType == ControllerType.Touch);
            tiltMode.SetActive(GameStateManager.controllerType == ControllerType.GSensor);
        };
    }

    void OnDestroy() {
        UIManager.instance.hud = null;
        GameStateManager.onChangeControllerType = null;
    }

    void Update() {
        double levelTime = System.Math.Round(LevelManager.instance.time, 1);

        txtSpeed.text = Mathf.CeilToInt(BikeControlEx.instance.speedKmh) + "";

        //GoldGet
        for (int i = 0; i < _goldTransList.Count; i++) {
            Transform NowTrans = _goldTransList[i];
            if (NowTrans.gameObject.activeSelf) {
                // A flying coin is despawned once it comes within 30 units below the gold counter,
                // before its 2-second tween ends; stopping the tween first keeps it from moving a
                // pooled object.
                if (NowTrans.position.y > goldGO.transform.position.y - 30) {
                    iTween.Stop(NowTrans.gameObject);
                    spawnPool.Despawn(NowTrans);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            Debug.Log("Escape Level Scene");
            // Escape does not pause during the tutorial.
            if (!PlayerData.instance.newBie) {
                OnPause();
            }
        }

        if (_state== HUDState.ReviveTick) {
            float now = Time.time;
            float elapsed = now - _reviveStartTick;
            // For the first five seconds the bar shrinks to zero. From 5 to 8 seconds it stays
            // empty while the offer is still open. After 8 seconds the state moves on, so the next
            // frame runs OnEnd.
            if (elapsed < 5) {
                float ratio = elapsed / 5;
                // At elapsed=2.5 the bar is half of 558, about 279 wide.
                reciprocalBar.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(558, 11), new Vector2(0, 11), ratio);
            }
            else if(elapsed>8) {
                _state = HUDState.ShowSettlement;
            }
        }else if (_state == HUDState.ShowSettlement) {
            OnEnd();
            _state = HUDState.Default;
        }
    }

    #region public method

    public void UpdateCursor(float percent) {
        // Maps 0..1 onto -x..x, where x is the end flag's anchored x: with x = 349, percent 0.25
        // puts the cursor at -174.5. Zero or negative percent leaves the cursor where it is.
        if (percent > 0) {
            Vector2 pos = cursor.anchoredPosition;
            float x = endFlag.anchoredPosition.x;
            cursor.anchoredPosition = new Vector2(-x + (percent)*(x*2), pos.y);
        }
    }

    private Vector2 Percent2Position(float percent) {

        Vector2 pos = cursor.anchoredPosition;
        // Same mapping with a fixed half-width of 349, so flags line up with the cursor only while
        // the end flag sits at x = 349.
        return new Vector2(-349 + percent * 698, pos.y);
    }

    public void InitProgress(bool visible ,List<float> stages=null) {
        progressBar.SetActive(visible);

        // Flags are appended, so another call with stages adds to those already made; the scale is
        // reset because SetParent keeps world scale by default.
        if (stages!=null) {
            for (int i=0;i< stages.Count;++i) {
                Transform flag = GameObject.Instantiate(progressFlag) as Transform;
                flag.SetParent(progressBar.transform);
                flag.GetComponent<RectTransform>().anchoredPosition = Percent2Position(stages[i]);
                flag.GetComponent<RectTransform>().localScale = Vector3.one;
                _imgFlags.Add(flag.GetComponent<Image>());
            }
        }
    }


    public void RefreshFlag(int stageIndex) {
        for (int i=0;i< _imgFlags.Count;++i) {
            // Flags before stageIndex are lit: stageIndex 2 lights flags 0 and 1 and unlights the
            // rest.
            if (i < stageIndex) {
                _imgFlags[i].sprite = flagOn;
            } else {
                _imgFlags[i].sprite = flagOff;
            }
        }
    }

    public void ShowExtraInfo(bool visible,string label,string  content) {
        // visible toggles only the label's object; both texts are written either way.
        txtExtraLabel.gameObject.SetActive(visible);
        txtExtraLabel.text = label;
        txtExtra.text = content;
    }

    public void ShowSpeedTime(bool visible,float speedTime,bool isRearchSpeed) {
        speedTimeGO.SetActive(visible);
        txtSpeedTime.text = System.Math.Round(speedTime, 1)+"";
        speedRearchGO.SetActive(isRearchSpeed);
    }

    public void ShowDistance(bool visible, float distance) {
        distanceGO.SetActive(visible);
        txtDistance.text =  System.Math.Round(distance,2)+"";
    }

    public void ShowRemainTime(bool visible, float leftTime) {
        remainTimeGO.SetActive(visible);
        txtTime.text = string.Format("{0:F1}", leftTime);
    }

    public void ShowBestDistance(bool visible,float bestDistance) {
        bestDistanceGO.SetActive(visible);
        txtBestDistance.text = bestDistance + " KM";
    }

    public void ShowLevelInfo(bool visible,int level) {
        levelInfoGO.SetActive(visible);
        txtLevelInfo.text =level.ToString();
    }

    public void ShowProgressPanel() {
        LevelInfo curLevel = LevelManager.instance.curLevel;
        if (curLevel.levelType!=LevelType.Endless) {
            infoProgressGo.SetActive(true);
        }
        // From group 4 on, when a banner is loaded, the progress header is hidden and a top banner
        // takes its place.
        if (curLevel.group > 3 && AdManager.instance.curAd.HasBanner())
        {
            progressHeader.SetActive(false);
            AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP);
        }

    }


    public void ShowQuestTip() {
        questTipGo.SetActive(true);
        StartCoroutine(OnHideQuestTip());
    }

    IEnumerator OnHideQuestTip() {
        // WaitForSeconds runs on scaled time, so a pause during either wait stretches it.
        yield return new WaitForSeconds(5);
        questTipGo.GetComponent<AnimationTools>().Trigger("Hide");
        yield return new WaitForSeconds(3);
        ShowProgressPanel();
    }

    #endregion

    #region ComBind

    [ComBind]
    public void OnPause() {
        // Setting the state to Finished below also makes repeated calls do nothing until CountDown
        // restores Running.
        if (GameStateManager.state != GameState.Finished) {
            SoundManger.instance.PlayCountDownSound(false);
			Adunion4Unity.Instance.ShowFullScreenAd ("11");
            AdManager.instance.ShowInterstitial(AlneNorAd.PAGE_PAUSE, AdManager.INTERSECT_CUSTOM_PAUSE, null);


            AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP);
            // Read once; if the anchor's y is zero or below, it is read again on each pause.
            if (_nativePosY<=0) {
                _nativePosY = nativeAdPoint.position.y;
            }

            // The native ad spans 90% of screen width with a 5% left margin: on a 1080-pixel
            // screen, width 972 at x 54.
            AdManager.instance.curAd.ShowNative((int)(Screen.width*0.9f), (int)_nativePosY, (int)(Screen.width * 0.05f),0);
            // Freezes scaled-time motion and coroutines until OnContinue sets it back to 1.
            Time.timeScale = 0;
            pausePanel.gameObject.SetActive(true);
            Debug.Log("adpos:"+nativeAdPoint.position);
            _isPanelPauseActive = true;
            GameStateManager.state = GameState.Finished;
        }
    }

    [ComBind]
    public void BackToEntryScene() {
        // Time.timeScale is global and survives scene loads, so an open pause is undone before
        // leaving.
        if (_isPanelPauseActive) {
            OnContinue();
        }
        AdManager.instance.curAd.HideBanner();
        Adunion4Unity.Instance.ShowVideoAd ("31");
		AdVedioCallBack.Instance.SetCallback (AdManager.instance.AddCoins);
        AdManager.instance.curAd.HideNative();
        SceneManager.LoadScene("Entry");
    }

    [ComBind]
    public void OnContinue() {
        AdManager.instance.curAd.HideNative();
        LevelInfo curLevel = LevelManager.instance.curLevel;
        // Banners stay up for groups above 3, matching ShowProgressPanel.
        if (curLevel.group <= 3) {
            AdManager.instance.curAd.HideBanner();
           
        }
        pausePanel.GetComponent<AnimationTools>().Trigger("Hide");
        Time.timeScale = 1;
        _countDownTime = 3;
        // The first tick comes after one second, then one each second.
        InvokeRepeating("CountDown", 1, 1f);
    }

    void CountDown() {
        LevelManager.instance.ShowCountDown(_countDownTime);
        // Ticks show 3, 2, 1, 0, then -1; on the fifth tick, about five seconds after OnContinue,
        // the race resumes and the repeat stops.
        if (_countDownTime < 0) {
            GameStateManager.state = GameState.Running;
            CancelInvoke("CountDown");
            
            
        }
        _countDownTime--;
    }


    void OnApplicationPause(bool isPause) {
        if (isPause) {
            // Backgrounding during a race opens the pause panel; on return the ads are hidden, but
            // the panel stays until the player continues.
            if (GameStateManager.state == GameState.Running) {
                OnPause();
            }
        } else {
            AdManager.instance.curAd.HideBanner();
            AdManager.instance.curAd.HideNative();
        }
    }

    #endregion


    #region game state

    public void GameOver(bool crash = false) {
        LevelInfo curLevel = LevelManager.instance.curLevel;
        // A crash outside endless levels does not end the run: CrashRevive resets the bike after
        // three seconds with a time penalty.
        if (crash&&curLevel.levelType!=LevelType.Endless) {
            StartCoroutine(CrashRevive());
            return;
        }
        ShowWind(false);

		int reviveMaxTime = curLevel.levelType == LevelType.Gold ? 8 : 8;
		// A revive is offered only while a video is loaded and the player has revived fewer than 8
		// times; otherwise settlement follows.
		if (AdManager.instance.curAd.HasVideo () && PlayerData.instance.reviveCount < reviveMaxTime) {
            _reviveTime = 5;
            StartCoroutine(InnerGameOver(crash));
		}else {
            StartCoroutine(ShowSettlement(false));
        }
	}

    private int _reviveCount;

    private float _reviveStartTick;

    float _reviveTime ;

    IEnumerator InnerGameOver(bool crash) {
        // Only endless-level crashes reach here with crash true; the game-over panel then appears
        // one second later.
        if (crash) {
            yield return new WaitForSeconds(1);
        }

        effect.gameObject.SetActive(false);
		gameOverPanel.gameObject.SetActive (true);
		txtGameOverTitle.text =crash? Language.instance.GetText(50) : Language.instance.GetText(22) ;
        // Update measures the revive countdown from this time.
        _reviveStartTick = Time.time;
        _state = HUDState.ReviveTick;
	}

    [ComBind]
    public void OnPlayVideo() {
        // Ignored outside the revive window, so a tap after the offer expires cannot revive.
        if (_state!= HUDState.ReviveTick) {
            return;
        }
        // Leaving ReviveTick at once stops Update's countdown bar and the automatic settlement.
        _state = HUDState.Default;
        Debug.Log("+++222222222");
        StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));
		AdManager.instance.PlayVideo (AdManager.REVIVE_TYPE, delegate(int val) {
            // The callback's int argument is not read; each revive counts toward the limit of 8
            // checked in GameOver, then DelayReset restarts the run.
            PlayerData.instance.reviveCount++;
			Umeng.Analytics.Event("PlayVideo", BikeControlEx.instance.crash ? "Crash" : "NoTime");
            _reviveTime = 0;
            StartCoroutine(DelayReset());
        });
    }



    [ComBind]
    public void OnEnd() {
        gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");
        // Close sets skipSettlement to hide the panel without settlement; it is cleared each time.
        if (!skipSettlement){
            StartCoroutine(ShowSettlement(false));
        }
        skipSettlement = false;
        
    }

    /// <summary>
    /// Static, so one value is shared by every HUD and outlives scene loads until OnEnd clears it.
    /// </summary>
    public static  bool skipSettlement = false;



    public void OnReset() {
        // OnContinue restores the time scale and starts the resume countdown while the level
        // resets.
        OnContinue();
        LevelManager.instance.ResetLevel();
    }



    #endregion

    #region private method

    public LevelInfo curLevel {
        get{
            return LevelManager.instance.curLevel;
        }
    }

    IEnumerator ShowSettlement(bool bWin) {
        _rating = false;
        yield return new WaitForSeconds(1f);
        // Gold levels pay the gold collected. Endless levels pay 10 per 1000 units of posZ,
        // truncated, so posZ 2350 gives 23. Other levels pay the fixed prize.
        int prize = curLevel.levelType == LevelType.Gold ? LevelManager.instance.goldCollection : curLevel.levelType ==LevelType.Endless? (int)(BikeControlEx.instance.posZ/1000f* 10): curLevel.prize;
        // The distance passed is posZ divided by 1000.
        settlement.Show(bWin, prize,BikeControlEx.instance.posZ/1000);
    }

    IEnumerator DelayReset() {
        // A revive grants 10 more seconds; the camera resets at once and the bike one second
        // later.
        LevelManager.instance.AddTime(10);
        BikeControlEx.instance.ResetCamera();
        yield return new WaitForSeconds(1f);
        BikeControlEx.instance.Reset();
    }

    IEnumerator CrashRevive() {
        yield return new WaitForSeconds(3f);
        effect.gameObject.SetActive(false);

        BikeControlEx.instance.ResetCamera();
        ShowWind(false);
        // The crash penalty takes three seconds from the level time.
        LevelManager.instance.AddTime(-3);
        BikeControlEx.instance.Reset() ;
    
    }

    #endregion

    #region public method

    public void PlayCrashEffect() {
        effect.gameObject.SetActive(true);
        // Integer Range excludes the max, so the index is always within the sprite array.
        int index = UnityEngine.Random.Range(0, crashSprites.Length);
        effect.sprite = crashSprites[index];
    }

    public void PlayFloatEffect(int laneId) {
        // Lane 0 starts at x 260 and lane 2 at 780; the text then rises 130 units over 2 seconds.
        txtFloat.GetComponent<RectTransform>().anchoredPosition = new Vector2((laneId + 1) * 260, 600);
        txtFloat.gameObject.SetActive(true);
        Hashtable para = new Hashtable();
        para.Add("y", 130f);
        // iTween calls completion handlers by method name on oncompletetarget, so renaming
        // PlayFloatComplete or ScaleComplete silently drops the callback.
        para.Add("oncomplete", "PlayFloatComplete");
        para.Add("time", 2f);
        para.Add("oncompletetarget", gameObject);
        iTween.MoveAdd(txtFloat.gameObject, para);
      
    }

    List<Transform> _goldTransList = new List<Transform>();
    public void PlayGoldEffect(Vector3 startPoint) {
        // Takes a coin from the pool and tweens it to the gold counter; Update despawns it on
        // arrival.
        Transform curG = spawnPool.Spawn("GoldEffect", startPoint, Quaternion.identity);
        curG.position = startPoint;
        Hashtable para = new Hashtable();
        para.Add("position", goldGO.transform.position);
        para.Add("time", 2f);
        iTween.MoveTo(curG.gameObject, para);
        _goldTransList.Add(curG);





        // The counter text updates when the coin spawns, not when it arrives; it then grows to
        // 1.5x until ScaleComplete snaps it back.
        txtGold.text = LevelManager.instance.goldCollection + "";
        para.Clear();
        para.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        para.Add("time", 1.5f);
        para.Add("oncompletetarget", gameObject);
        para.Add("oncomplete", "ScaleComplete");
        iTween.ScaleTo(txtGold.gameObject, para);
    }


    void ScaleComplete() {
        txtGold.transform.localScale = Vector3.one;
    }

    void PlayFloatComplete() {
        txtFloat.gameObject.SetActive(false);
    }

    void FlyGoldUpdate(Transform trans) {
    }

    public void ShowWind(bool active) {
        windGo.SetActive(active);
        if (active) {
            for (int i = 0; i < windGo.transform.childCount; i++) {
                Transform trans = windGo.transform.GetChild(i);
                // Each wind child shows with a 50% chance, since Range(0, 2) yields 0 or 1.
                trans.gameObject.SetActive(UnityEngine.Random.Range(0, 2) == 1);
            }
        }
    }

    public void StartNewBie(System.Action onEnd) {
        uiNewBiew.gameObject.SetActive(true);
        uiNewBiew.onEnd = onEnd;
    }

    #endregion


    private bool _rating;

    [ComBind]
    public void OnRate() {
        Debug.Log("+++rate");
    }

    [ComBind]
    public void OnCloseRate() {
        // Closing the rate prompt resets the finished-level counter to 0.
        PlayerData.instance.rateFinishLevelCount = 0;
        rateGO.SetActive(false);
        _rating = false;
    }

    public void ShowRate(bool bVisible) {
        Debug.Log("+++show rate");
    }

	public void OpenSettingPanel()
	{
        Debug.Log("+++setting  2");
        Adunion4Unity.Instance.MoreGame();
    }

    public void Close() {
        skipSettlement = true;
        OnEnd();
    }
}
