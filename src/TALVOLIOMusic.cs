/*
 * Menu music player that survives scene loads. It starts the menu clip on its required audio
 * source and keeps it playing while the listener is paused; the methods resume or pause it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TALVOLIOMusic : Singleton<TALVOLIOMusic> {
    public AudioClip menuMusic;
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this);
        audio.clip = menuMusic;
        audio.ignoreListenerPause = true;
        audio.Play();
	}

    public void PlayMenuMusic()
    {
        Debug.Log("Play Menu Music:" + menuMusic.name);
        audio.Play();
    }

    public void PauseMenuMusic()
    {
        Debug.Log("Pause Menu Music");
        audio.Pause();
    }
}
