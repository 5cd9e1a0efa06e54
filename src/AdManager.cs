using System;
using System.Collections.Generic;

namespace AlneNor.AD
{
}

/// <summary>
/// Asks curAd for videos and interstitials, and keeps each callback until its ad is reported.
/// </summary>
public class AdManager
{
    public const int ADDMONEY_TYPE = 1;
    public const int REVIVE_TYPE = 2;
    public const int INTERSECT_CUSTOM_PAUSE = 1;
    public const int INTERSECT_CUSTOM_ENDLEVEL = 2;
    /// <summary>
    /// The gold that a free-gold video pays.
    /// </summary>
    public const int FREE_GOLDS = 100;

    private static AdManager _instance;
    public static AdManager instance { get { return _instance ?? (_instance = new AdManager()); } }

    public IAd curAd = new AlneNorAd();

    private int _videoType;
    private Dictionary<int, Action<int>> _videoCallbacks = new Dictionary<int, Action<int>>();
    private Dictionary<int, Action<int>> _intersectCallbacks = new Dictionary<int, Action<int>>();

    public void PlayVideo(int type, Action<int> callback)
    {
        _videoType = type;
        _videoCallbacks[type] = callback;
        curAd.ShowVideo(type);
    }

    /// <summary>
    /// The SDK's report that the last video asked for has finished.
    /// </summary>
    public void VideoCallback()
    {
        InvokeVedioCallback(_videoType);
    }

    public void InvokeVedioCallback(int type)
    {
        if (type == ADDMONEY_TYPE)
        {
            AddCoins();
        }
        Invoke(_videoCallbacks, type);
    }

    public void AddCoins()
    {
        PlayerData.instance.gold += FREE_GOLDS;
        PlayerData.instance.Save();
    }

    public void ShowInterstitial(string pageType, int customVal, Action<int> callback)
    {
        _intersectCallbacks[customVal] = callback;
        curAd.ShowInterstitial(pageType, 0, customVal);
    }

    public void InvokeIntersectCallback(int customVal)
    {
        Invoke(_intersectCallbacks, customVal);
    }

    /// <summary>
    /// Each kept callback runs once.
    /// </summary>
    private static void Invoke(Dictionary<int, Action<int>> callbacks, int key)
    {
        Action<int> callback;
        if (callbacks.TryGetValue(key, out callback) && callback != null)
        {
            callbacks.Remove(key);
            callback(key);
        }
    }
}
