/*
 * On the garage screen, shows the start interstitial once per run using the static flag, then sets
 * the preview image to the player's current vehicle.
 */
using UnityEngine;

using UnityEngine.UI;
using AlneNor.AD;

public class UISelectGarage : MonoBehaviour {
    public static bool showStartInterstitial = false;
    public Sprite[] vehicleSprites;
	public Image selectGarage;
	// Use this for initialization
	void Start () {
        if(!showStartInterstitial) {
            AdManager.instance.curAd.ShowInterstitial(AlneNorAd.PAGE_HOME, 0, 0);
            Debug.Log("Show Start Interstitial");
			Adunion4Unity.Instance.ShowFullScreenAd("10");
            showStartInterstitial = true;
        }

		// curUseVehicle counts from 1: vehicle 1 uses vehicleSprites[0].
		selectGarage.sprite = vehicleSprites[PlayerData.instance.curUseVehicle - 1];
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
