using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One attribute's upgrade button in the garage.
/// </summary>
public class VehicleUpgradeItem : MonoBehaviour
{
    public Text txtGold;
    public GameObject maxFlag;

    /// <summary>
    /// info is the attribute's next level; null means the attribute is at its top level.
    /// </summary>
    public void SetLevelUpInfo(VehicleLevelUpInfo info, int index)
    {
        maxFlag.SetActive(info == null);
        txtGold.gameObject.SetActive(info != null);
        if (info != null)
        {
            txtGold.text = info.consumeGold[index].ToString();
        }
    }
}
