using UnityEngine;
using UnityEngine.UI;

public class UIADButton : MonoBehaviour
{
    public MultiImageButton button;

	private float _runtime = 0;
    // Use this for initialization
    void Start()
    {
        button.interactable = AdManager.instance.curAd.HasVideo();
    }

    // Update is called once per frame
    void Update()
    {
		_runtime += Time.deltaTime;
		// Polls HasVideo every 3 seconds, so a newly ready video can take up to that long to
		// enable the button.
		if (_runtime > 3)
		{
			button.interactable = AdManager.instance.curAd.HasVideo();
			_runtime = 0;
		}
    }
}
