/*
 * Settings window. Start shows the sound and music states, sets the two toggles to match the
 * stored control mode, and refreshes the preview through OnChangeTouchType. The control mode is
 * always taken from touch.isOn: Drag when it is on, Gyroscope otherwise. OnClickOperation opens
 * the operation page and OnSelect leaves it, updating the main page icon. The sound and music
 * toggles flip static flags, and music starts or stops at once.
 */
using UnityEngine;

using UnityEngine.UI;

public class UISetting : MonoBehaviour
{
    public GameObject mainPage;
    public GameObject oprationPage;
    public Toggle touch;
    public Toggle gravity;
    public Sprite[] operationTypeSprites;
    public Sprite[] operationPreviewSprites;
    public Image operationIcon;
    public Image operationPreview;
    public Text txtSound;
    public Text txtMusic;
    public Text operationTxt;
    // Use this for initialization
    void Start()
    {
        // The sprite arrays are indexed by the enum's integer value, so each needs an entry for
        // every ControllerType value in use.
        operationIcon.sprite = operationTypeSprites[(int)GameStateManager.controllerType];
        txtSound.text = GameStateManager.enableSound ? "ON" : "OFF";
        txtMusic.text = GameStateManager.enableMusic ? "ON" : "OFF";

        // Select only moves UI focus to the toggle, so the stored mode also sets isOn.
        if (GameStateManager.controllerType == ControllerType.Drag)
        {
            touch.Select();
            touch.isOn = true;
            gravity.isOn = false;
        }
        else
        {
            gravity.Select();
            gravity.isOn = true;
            touch.isOn = false;
        }

        // Fills the preview and text at start. It also writes controllerType back from touch.isOn,
        // set above from the stored value.
        OnChangeTouchType(true);
    }

    private void Update()
    {
    }

    public void OnClickOperation()
    {
        mainPage.SetActive(false);
        oprationPage.SetActive(true);
    }

    public void OnChangeTouchType(bool val)
    {
        // val is only logged; the result depends on touch.isOn, so either toggle's event gives the
        // same outcome.
        Debug.Log("touchtype:" + val.ToString());

        GameStateManager.controllerType = touch.isOn ? ControllerType.Drag : ControllerType.Gyroscope;
        operationPreview.sprite = operationPreviewSprites[(int)GameStateManager.controllerType];
        operationTxt.text = GameStateManager.controllerType == ControllerType.Drag ? Language.instance.GetText(56) : Language.instance.GetText(55); 
    }

    public void OnSelect()
    {
        // Reads touch.isOn again so the icon matches the mode even if no change event fired.
        GameStateManager.controllerType = touch.isOn ? ControllerType.Drag : ControllerType.Gyroscope;
        mainPage.SetActive(true);
        oprationPage.SetActive(false);
        operationIcon.sprite = operationTypeSprites[(int)GameStateManager.controllerType];
    }

    public void OnToggleSound()
    {
        GameStateManager.enableSound = !GameStateManager.enableSound;
        txtSound.text = GameStateManager.enableSound ? "ON" : "OFF";
    }

    public void OnToggleMusic()
    {
        GameStateManager.enableMusic = !GameStateManager.enableMusic;
        txtMusic.text = GameStateManager.enableMusic ? "ON" : "OFF";

        // Stops music at once; no scene reload is needed.
        if (!GameStateManager.enableMusic)
        {
            MusicManager.instance.StopMusic();
        }
        else
        {
            MusicManager.instance.PlayMusic();
        }
    }
}
