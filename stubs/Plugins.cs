// Stand-ins for the game's small plug-ins, none of which a registry serves: ObscuredInt (the
// anti-cheat int), the DOTween namespace that HUD imports, Umeng analytics and the ad SDK
// (Adunion4Unity, AdVedioCallBack). Analytics and ad calls are logged; no ad is shown.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>Keeps the value masked in memory; reads back as a plain int.</summary>
    public struct ObscuredInt
    {
        const int Mask = 0x5A5A5A5A;
        int _masked;
        public static implicit operator int(ObscuredInt value) { return value._masked ^ Mask; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { _masked = value ^ Mask }; }
        public override string ToString() { return ((int)this).ToString(); }
    }
}

namespace DG.Tweening
{
    /// <summary>Holds nothing; keeps the namespace that HUD imports visible.</summary>
    internal class TweeningNamespace { }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId, string label) { Debug.Log("Umeng event " + eventId + ": " + label); }
    }

    public static class GA
    {
        public static void Buy(string item, int amount, double price) { Debug.Log("Umeng buy " + item + " x" + amount + " for " + price); }
    }
}

public class Adunion4Unity
{
    public static readonly Adunion4Unity Instance = new Adunion4Unity();

    public void ShowBanner(string id) { Debug.Log("Ad: banner " + id); }
    public void CloseBanner() { Debug.Log("Ad: close banner"); }
    public void ShowFullScreenAd(string id) { Debug.Log("Ad: full screen " + id); }
    public void ExitGame() { Debug.Log("Ad: exit game"); }
    public void MoreGame() { Debug.Log("Ad: more games"); }

    /// <summary>The video is reported finished on the next frame, to the callback set by then.</summary>
    public void ShowVideoAd(string id)
    {
        Debug.Log("Ad: video " + id);
        PlayerLoop.NextFrame(AdVedioCallBack.Instance.Finish);
    }
}

public class AdVedioCallBack
{
    public static readonly AdVedioCallBack Instance = new AdVedioCallBack();
    Action _callback;

    public void SetCallback(Action callback) { _callback = callback; }

    internal void Finish()
    {
        Debug.Log("Ad: video finished");
        if (_callback != null) _callback();
    }
}
