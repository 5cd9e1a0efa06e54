/// <summary>
/// What the game asks of the ad SDK through AdManager.curAd.
/// </summary>
public interface IAd
{
    bool HasBanner();
    void ShowBanner(int anchor);
    void HideBanner();
    void ShowNative(int width, int height, int x, int y);
    void HideNative();
    bool HasVideo();
    void ShowVideo(int customVal);
    void ShowInterstitial(string pageType, int adType, int customVal);
    void ShowExit();
    void TrackEvent(string key);
    void SetNotificationText(string title, string longTimePass, string oneDayPass);
}
