using UnityEngine;

public class SoundManger : MonoBehaviour
{
    public static SoundManger instance;
    public AudioSource countDown;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays the countdown sound while sound is on, or stops it.
    /// </summary>
    public void PlayCountDownSound(bool play)
    {
        if (play && GameStateManager.enableSound)
        {
            countDown.Play();
        }
        else
        {
            countDown.Stop();
        }
    }
}
