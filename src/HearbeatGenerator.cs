/*
 * Plays the attached clip every 60/bpm seconds; the default of 50 bpm spaces beats 1.2 seconds
 * apart.
 */
using UnityEngine;

public class HearbeatGenerator : MonoBehaviour
{
    private float waitTime;

    private float nextBeatTime;


    // Use this for initialization
    void Start()
    {
        // waitTime is still 0 here, and the next call replaces this value at once.
        nextBeatTime = Time.time + waitTime;
        SetBeatsPerMinute(50);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= nextBeatTime)
        {
            nextBeatTime = Time.time + waitTime;
            audio.Play();

        }
    }


    public void SetBeatsPerMinute(float bpm)
    {
        // Each call restarts the countdown, and bpm 0 gives an infinite wait, so no beat plays.
        waitTime = 60f/ bpm;
        nextBeatTime = Time.time + waitTime;
    }

    public void SetVolume(float volume)
    {
        audio.volume = volume;
    }
}
