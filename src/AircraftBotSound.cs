/*
 * Sets engine sound pitch from throttle and a doppler value each frame, mutes it when paused or
 * not running, and shakes the level when a bot passes close. With defaults, power 0.5 and no
 * doppler give pitch 0.85 + 0.4 = 1.25.
 */
using System;
using UnityEngine;


public class AircraftBotSound : MonoBehaviour
{
    public Target[] targets;
    DopplerSupport doppler = new DopplerSupport();
    [HideInInspector]
    public float power;
    void Update()
    {
        float de = doppler.Process(transform.position - transform.forward * 100);
        if (Level.ActiveLevel != null && Mathf.Abs(doppler.Normalized()) > .6f && lastSnake < (Time.realtimeSinceStartup - 5))
        {
            if ((transform.position - Level.ActiveLevel.ActiveAircraft.transform.position).sqrMagnitude < 50 * 50)
            {
                Level.ActiveLevel.Shake();
                lastSnake = Time.realtimeSinceStartup;
            }
        }
        foreach (Target t in targets)
        {
            t.source.mute = Time.timeScale == 0 || (Master.GameState != eGameState.PLAYING && !Master.Replay);
            t.source.pitch = t.basePitch + t.multiplerForPower * power + de * t.dopplerEffect;
        }
        
    }

    /// <summary>
    /// Static, so all bots share one shake at most every 5 s, triggered within 50 units of the
    /// active aircraft.
    /// </summary>
    static float lastSnake = -1f;

    public void SetVolume(float volume)
    {
        foreach (Target t in targets)
        {
            t.source.volume = volume;
        }
    }

    [Serializable]
    public class Target
    {
        public AudioSource source;
        public float dopplerEffect = 1;
        public float basePitch = 0.85f;
        public float multiplerForPower = 0.8f;
    }
}
