/*
 * Implements IAd by forwarding banner hiding, video and exit requests to Adunion4Unity, while most
 * other members do nothing and every Has/Check query returns a constant. Subclasses can change
 * only banner display.
 */
using UnityEngine;

public class AdBase : IAd
{
    protected AndroidJavaObject _aJavaObject;

    public bool enable { get; set; }

    #region IAd implementation
    public void CallMethod(string name, params object[] args)
    {

    }

    public void Init()
    {
        AndroidJavaClass ua;
    }

    public void ShowInterstitial()
    {
    }

    public void ShowInterstitial(string pageType, int adType, int customVal)
    {
    }
    public void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal)
    {
    }
	/// <summary>
	/// The only virtual member, so subclasses can replace banner display while every other IAd call
	/// keeps this behaviour.
	/// </summary>
	public virtual void ShowBanner(int anchor)
	{
	}

    public void HideBanner()
    {
        Adunion4Unity.Instance.CloseBanner();
    }

    /// <summary>
    /// Always true, so callers never skip showing a banner or video on availability grounds.
    /// </summary>
    public bool HasBanner()
    {
        return true;
    }

    /// <summary>
    /// customVal is not passed on; the outcome is delivered to AdManager.instance.VideoCallback,
    /// which is registered on AdVedioCallBack right after the request.
    /// </summary>
    public void ShowVideo(int customVal)
    {
        Adunion4Unity.Instance.ShowVideoAd("14");
        AdVedioCallBack.Instance.SetCallback(AdManager.instance.VideoCallback);
    }

    public bool HasVideo()
    {
        return true;
    }

    public void ShowMore()
    {
        Debug.Log("+++   show  more");
    }

    public bool HasMore()
    {
        return false;
    }


    public void ShowNative(int width, int height, int x, int y)
    {
    }

    public bool HasNative()
    {
        return false;
    }

    public void HideNative()
    {
    }

    public bool HasInterstitialGift(string pageType)
    {
        return false;
    }

    public void ShowGift(string pageType, int customVal)
    {
    }

    public bool CheckCtrl(string key)
    {
        return false;
    }

    public bool HasInterstitial(string pageType)
    {
        return false;
    }

    public void TrackEvent(string key)
    {
    }

	public void ShowExit()
	{
        // Shows a full-screen ad first, then asks the same SDK object to end the game.
        Adunion4Unity.Instance.ShowFullScreenAd("13");
        Adunion4Unity.Instance.ExitGame();
	}

    public void SetNotificationText(string title, string longTimePass, string oneDayPass)
    {
    }

    public bool Has()
    {
        return false;
    }
    #endregion
}
