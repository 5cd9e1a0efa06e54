/*
 * Keeps the last-awoken instance reachable statically, and starts the music source only when it
 * isn't already playing.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public AudioSource music;

    void Awake()
    {
        instance = this;
    }

    public void PlayMusic()
    {
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    public void StopMusic()
    {
        music.Stop();
    }
}
