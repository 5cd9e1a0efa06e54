/*
 * Builds the daily prize list. UIDailyPanel pairs each UIDailyItem under itemsPanel with the
 * DailyPrizeItem at the same index in DailyPrizeManager's list. Each item then shows its title,
 * gold, and either a take button or a taken flag, depending on its status. Taking a prize records
 * it with the manager, adds its gold to the player, and hides an ancestor object.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDailyItem : MonoBehaviour
{
    public UnityEngine.UI.Text txtHeader;
    public UnityEngine.UI.Text txtGold;
    public GameObject takenFlag;
    public GameObject btnTake;

    private DailyPrizeItem _prizeItem;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTake()
    {
        if (_prizeItem == null)
        {
            Debug.LogError("Error");
            return;
        }

        DailyPrizeManager.instance.TakeDailyPrize(_prizeItem.id);
        takenFlag.SetActive(true);
        btnTake.SetActive(false);
        PlayerData.instance.gold += _prizeItem.gold;
        // Deactivates the object two levels above this item, which hides that ancestor and
        // everything under it.
        transform.parent.parent.gameObject.SetActive(false);
    }

    public void Init(DailyPrizeItem item)
    {
        _prizeItem = item;
        txtHeader.text = item.title;
        txtGold.text = item.gold.ToString();

        // Status 0 shows the taken flag, 1 an enabled button, and 2 a disabled button; any other
        // value leaves both objects as they were.
        int status = DailyPrizeManager.instance.CanTakeDailyPrize(item.id);
        if (status == 0)
        {
            btnTake.SetActive(false);
            takenFlag.SetActive(true);
        }
        else if (status == 1)
        {
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else if (status == 2)
        {
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }
}

public class UIDailyPanel : MonoBehaviour
{
    public GameObject itemsPanel;
    // Use this for initialization
    void Start()
    {
        // Items come back in hierarchy order, so the order of the children has to match the order
        // of the config list.
        UIDailyItem[] items = itemsPanel.GetComponentsInChildren<UIDailyItem>();
        List<DailyPrizeItem> cfgs = DailyPrizeManager.instance.dailyPrizeList;

        // On a count mismatch no item is initialised, and OnTake then only logs an error.
        if (cfgs.Count != items.Length)
        {
            Debug.LogError("Cfg Error!");
            return;
        }

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init(cfgs[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Editor only: pressing A deletes all PlayerPrefs.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }
}
