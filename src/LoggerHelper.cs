/*
 * Writes the message to the Unity log only when show is true.
 */
using UnityEngine;

public static class LoggerHelper
{
    public static void Info(string message, bool show)
    {
        if (show)
        {
            Debug.Log(message);
        }
    }
}
