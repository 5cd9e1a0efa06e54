/*
 * Handles ad callbacks that arrive as single string arguments. It logs each one and parses the
 * trimmed text as an integer, then passes the number to AdManager for played videos and closed
 * interstitials, or quits when the exit value is 1.
 */
using UnityEngine;
using System;

public class AdCallback : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    public void VedioPlayedCallback(string strCustomVal)
    {
        LoggerHelper.Info("VedioPlayedCallback:" + strCustomVal, true);
        // int.Parse throws on non-numeric text, so " 3 " works and becomes 3, but an empty string
        // does not.
        AdManager.instance.InvokeVedioCallback(int.Parse(strCustomVal.Trim()));
    }

    public void GiftPlayedCallback(string strCustomVal)
    {
        LoggerHelper.Info("GiftPlayedCallback:" + strCustomVal, true);
    }

    public void ExitCallback(string strCustomVal)
    {
        LoggerHelper.Info("ExitCallback:" + strCustomVal, true);
        int val = int.Parse(strCustomVal.Trim());
        // Any other value, such as 0, only logs and keeps the app running.
        if (val == 1)
        {
            Application.Quit();
        }   
    }

    public void InterstitialPlayedCallback(string strCustomVal)
    {
    }

	//插页广告关闭回调
	public void InterstitialClosed(string strCustomVal)
	{
		LoggerHelper.Info("InterstitialClosed:" + strCustomVal, true);
		
		AdManager.instance.InvokeIntersectCallback(int.Parse(strCustomVal.Trim()));
	}
}
