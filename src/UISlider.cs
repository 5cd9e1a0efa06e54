/*
 * Page indicator: SetIndex gives pointSprites[0] to the dot at idx and pointSprites[1] to every
 * other dot.
 */
using UnityEngine;

using UnityEngine.UI;

public class UISlider : MonoBehaviour
{
    private int _index;
    public Sprite[] pointSprites;
    public Image[] imgPoints;

    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIndex(int idx)
    {
        // An idx outside the range leaves every dot on the second sprite.
        this._index = idx;

        for (int i = 0; i < imgPoints.Length; i++)
        {
            imgPoints[i].sprite = (i == idx) ? pointSprites[0] : pointSprites[1];
        }
    }
}
