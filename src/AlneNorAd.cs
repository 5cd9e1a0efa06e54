/*
 * Adds banner anchor and page-name constants to AdBase and overrides banner display to request a
 * banner from Adunion4Unity.
 */
using UnityEngine;

public class AlneNorAd : AdBase
{
    public static int TOP = 48;
    public static int BOTTOM = 80;
    public static string PAGE_HOME = "home";
    public static string PAGE_MAIN = "main";
    public static string PAGE_PAUSE = "pause";
    public static string PAGE_EXIT = "exit";
    public override void ShowBanner(int anchor)
    {
        Adunion4Unity.Instance.ShowBanner("2");
        // anchor reaches the base only when IsUnlock(5) is true.
        if (PlayerData.instance.IsUnlock(5))
        {
            base.ShowBanner(anchor);
        }
    }
}
