using UnityEngine;

public class UIAdapater : MonoBehaviour
{
   public UISettlement settlement;
   public HUD hud;
    // Use this for initialization
    void Start()
    {
       
    }

    /// <summary>
    /// Must run before UISettlement.Show, which reads UIManager.instance.hud to show the rate
    /// prompt.
    /// </summary>
    public void Init()
    {
        UIManager.instance.hud = hud;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
