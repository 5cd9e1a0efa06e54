using UnityEngine;

/// <summary>
/// One in each scene: the windows that panels open, and the race HUD once it starts.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public HUD hud;
    public UICommonWnd freeGoldsWnd;
    public UICommonWnd commonWnd;
    public GameObject settingWindow;

    void Awake()
    {
        instance = this;
    }
}
