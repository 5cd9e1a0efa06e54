/*
 * A reusable confirmation window. Show activates it, sets the text and stores the confirm action;
 * OnDoSth runs that action and plays the Hide animation, and OnCancle hides the window and the
 * native ad. Awake stores the most recently awakened window in a static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICommonWnd : MonoBehaviour
{
    public Text txtContent;
    private static UICommonWnd _instance;

    public System.Action onSure;
    public System.Action onClose;

    public AnimationTools animation;

    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(string content, System.Action doSth)
    {
        this.gameObject.SetActive(true);
        // Each Show replaces the previous action.
        onSure = doSth;
        if (txtContent != null)
        {
            txtContent.text = content;
        }
    }

    public void Show(int txtId, System.Action doSth)
    {
        string content = Language.instance.GetText(txtId);
        this.Show(content, doSth);
    }

    public void OnDoSth()
    {
        // With no action set, confirming does nothing and the window stays open.
        if (null != onSure)
        {
            onSure();
            animation.Trigger("Hide");
        }
    }

    public void OnCancle()
    {
        animation.Trigger("Hide");
		AdManager.instance.curAd.HideNative();
    }
}
