/*
 * Draws a segmented bar from the child Images of barTrans, cached once in Awake, with a
 * current/max label. Show fills the first curLevel segments and takes the shown value from a scale
 * of ten steps between initVal and maxVal.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyBar : MonoBehaviour
{
    public Sprite emptySprite;
    public Sprite fullSprite;
    public Text txtDesc;
    public Transform barTrans;

    private Image[] _items;
    private int _itemCount;

    void Awake()
    {
        _itemCount = barTrans.childCount;
        _items = new Image[_itemCount];
        for (int i = 0; i < _itemCount; i++)
        {
            Transform trans = barTrans.GetChild(i);
            _items[i] = trans.GetComponent<Image>();
        }
    }

    void Update()
    {

    }

    public void Show(int curLevel, int initVal, int maxVal)
    {
        for (int i = 0; i < _itemCount; i++)
        {
            _items[i].sprite = emptySprite;
            if (i < curLevel)
            {
                _items[i].sprite = fullSprite;
            }
        }

        // Integer arithmetic with the multiply first: curLevel 3, initVal 100 and maxVal 200 give
        // 100 + 3*100/10 = 130.
        int val = initVal + curLevel * (maxVal - initVal) / 10;
        txtDesc.text = "<color=#FEB201FF>" + val + "</color>/" + maxVal;
    }
}
