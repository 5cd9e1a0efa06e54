/*
 * Drives a vehicle shop screen. It shows one vehicle at a time by id and lets the player page
 * through ids, buy the shown vehicle, mark it as the one in use, and spend gold to raise its three
 * attributes. Refresh is the hub: every action ends by calling it. It reads the config for the id
 * and the player's owned copy, then switches between the owned layout (attribute levels, upgrade
 * items, use button) and the locked layout (buy button, grey sprite, level-1 bars). Start sets the
 * player's gold-change callback so the gold text stays current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GaragePanel : MonoBehaviour {
    public Text txtName;
    public Text txtPrice;
    public Text txtGold;
    public UIEnergyBar[] attrBars;
    public VehicleUpgradeItem[] upgradeItems;
    public GameObject btnBuy;
    public GameObject btnUse;
    public GameObject useFlag;
    public GameObject lockPanel;
    public GameObject levelUpPanel;
    public GameObject btnBuyDot;
    public Sprite[] vehicleSprites;
    public Image vehicleSprie;
    public UISlider uiSlider;
    /// <summary>
    /// _curId is 1-based; the sprite array and slider index use _curId - 1, so id 1 maps to entry
    /// 0.
    /// </summary>
    private int _curId = 1;
    private VehicleCfgInfo _curVehicleCfg;

    /// <summary>
    /// Set only when Refresh finds the shown vehicle owned; the upgrade methods read it and take it
    /// to belong to the shown id.
    /// </summary>
    private VehicleInfo _curVehicle;

    void Start() {
        Refresh(_curId);
        RefreshGold(PlayerData.instance.gold);
        // Assignment replaces any handler already on the callback rather than adding to it.
        PlayerData.instance.onChangeGold = RefreshGold;
    }

    private void RefreshGold(int gold) {
        txtGold.text = gold.ToString(); 
    }

    void Refresh(int id) {
        // When the lookup returns null nothing changes, so paging past either end leaves _curId
        // and the panel as they were.
        VehicleCfgInfo cfg = VehicleManager.instance.GetVehicleInfo(id);
        if (cfg != null) {
            _curVehicleCfg = cfg;
            _curId = id;
            uiSlider.SetIndex(_curId - 1);
            txtName.text = _curVehicleCfg.name;
            txtPrice.text = _curVehicleCfg.gold + "";
            vehicleSprie.sprite = vehicleSprites[id-1];
            VehicleInfo v = PlayerData.instance.GetBoughtVehicle(_curId);
            if (v!=null) {
                btnBuyDot.SetActive(false);
                _curVehicle = v;
                // Exactly three attributes are drawn, so attrBars and the config's startAttr and
                // maxAttr need at least three entries.
                for (int i = 0; i < 3; ++i) {
                    attrBars[i].Show(v.attrLevel[i], _curVehicleCfg.startAttr[i], _curVehicleCfg.maxAttr[i]);
                }
                btnBuy.SetActive(false);
                lockPanel.SetActive(false);
                vehicleSprie.color = Color.white;
                levelUpPanel.SetActive(true);
                RefreshUseFlag(_curId);
                RefreshUpgradePanel();
            } else {
                // The red dot appears only when current gold covers the price.
                btnBuyDot.SetActive(PlayerData.instance.gold>= _curVehicleCfg.gold);
                levelUpPanel.SetActive(false);
                vehicleSprie.color = Color.gray;
                btnBuy.SetActive(true);
                btnUse.SetActive(false);
                useFlag.SetActive(false);
                lockPanel.SetActive(true);
                for (int i = 0; i < 3; ++i) {
                    // Vehicles the player does not own are previewed at level 1.
                    attrBars[i].Show(1, _curVehicleCfg.startAttr[i], _curVehicleCfg.maxAttr[i]);
                }
            }
        }
    }

    void RefreshUseFlag(int id) {
        useFlag.SetActive(PlayerData.instance.curUseVehicle == id);
        btnUse.SetActive(PlayerData.instance.curUseVehicle != id);
    }

    void RefreshUpgradePanel() {
        for (int i = 0; i < upgradeItems.Length; ++i) {
            // Index i is both the VehicleAttr value and the attribute slot, so upgrade items must
            // follow the enum's order.
            upgradeItems[i].SetLevelUpInfo(GetLevelUpInfo((VehicleAttr)i), i);
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            BackToEntryScene();
        }
    }

    [ComBind]
    public void BackToEntryScene() {
        // Shows a full-screen ad and hides the banner before loading the Entry scene; Escape in
        // Update also leads here.
        Adunion4Unity.Instance.ShowFullScreenAd("16");
        AdManager.instance.curAd.HideBanner();
        SceneManager.LoadScene("Entry");
    }

    [ComBind]
    public void OnBuy() {
        // Not enough gold opens the free-gold offer instead of buying.
        if (PlayerData.instance.gold >= _curVehicleCfg.gold) {
			Umeng.GA.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);
            PlayerData.instance.Buy(_curVehicleCfg);
            Refresh(_curId);
            PlayerData.instance.gold -= _curVehicleCfg.gold;
            PlayerData.instance.Save();
        } else {
            OpenFreeGolds();
        }
    }

    [ComBind]
    public void OnNext() {
        Refresh(_curId + 1);
    }

    [ComBind]
    public void OnPrev() {
        Refresh(_curId - 1);
    }

    [ComBind]
    public void OnUse() {
        PlayerData.instance.curUseVehicle = _curId;
        RefreshUseFlag(_curId);
    }


    VehicleLevelUpInfo GetLevelUpInfo(VehicleAttr attr) {
        // Asks for level current+1, so an attribute at level 2 gets the level-3 entry; a null
        // result makes OnLevelUp return without spending.
        int curLevel = _curVehicle.attrLevel[(int)attr];
        return VehicleManager.instance.GetLevelUpInfo(_curVehicleCfg.id, curLevel+1);
    }

    [ComBind]
    public void OnLevelUp(int attrIndex) {
        VehicleLevelUpInfo info = GetLevelUpInfo((VehicleAttr)attrIndex);
        if (info == null) {
            return;
        } 
        // consumeGold is indexed by attribute, so one level-up entry holds a separate cost for
        // each attribute.
        if (info.consumeGold[attrIndex] > PlayerData.instance.gold) {
            OpenFreeGolds();
            return;
        } 
        PlayerData.instance.gold -= info.consumeGold[attrIndex];
        _curVehicle.attrLevel[attrIndex]++;
        // Each level adds a tenth of the start-to-max span: start 20, max 120, level 3 gives 20 +
        // 100/10*3 = 50.
        _curVehicle.attr[attrIndex] =  _curVehicleCfg.startAttr[attrIndex] + (_curVehicleCfg.maxAttr[attrIndex]-_curVehicleCfg.startAttr[attrIndex])/10*_curVehicle.attrLevel[attrIndex];
        PlayerData.instance.Save();
        Refresh(_curId);
    }

    [ComBind]
    public void OpenFreeGolds() {
        // The offer's confirm action plays a rewarded video when one is loaded, otherwise it shows
        // a common message window; both completion callbacks are empty.
        UIManager.instance.freeGoldsWnd.Show(string.Empty, delegate ()
        {
            if (AdManager.instance.curAd.HasVideo()) {
				Umeng.Analytics.Event("PlayVideo", "ADDMONEY");
                AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, delegate (int code) { });
            } else {
                UIManager.instance.commonWnd.Show(57, delegate () { });
            }
        });
    }
}
