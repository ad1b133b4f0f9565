/*
 * Replays a recorded Maneuver on an aircraft during play and saves and restores its state for the
 * replay system. Awake creates a ManeuverPlayer over the maneuver's samples; Start scales smoke,
 * sets sound volume, snaps gear and hook to the first sample and starts the clock. While playing
 * and not in replay, FixedUpdate takes the interpolated sample for the elapsed time and applies
 * pose, smoke, gear, throttle and hook. The replay overrides save and apply the same values
 * through AircraftBotFrame.
 */
using UnityEngine;


public class AircraftBot : ReplayObject
{
    public Maneuver maneuver;
    ManeuverPlayer player;
    public ParticleSystem[] SmokeSystems;
    bool started;
    float startTime;
    AircraftBotSound soundManager;
    public Transform[] hooksGraphics;

    PilotState state;
    eGearState currentGearState;
    int hookState;

    void Awake()
    {
        // Created here so it exists before Start asks for the first sample; the faster
        // ForOtherFlyObject interpolation is used.
        player = new ManeuverPlayer(maneuver, ManeuverPlayer.LerpQuality.ForOtherFlyObject);
        SmokeSystems = GetComponentsInChildren<ParticleSystem>(true);
    }

    protected override void Start()
    {
        soundManager = GetComponent<AircraftBotSound>();
        soundManager.SetVolume(maneuver.AudioVolume);
        foreach (ParticleSystem smoke in SmokeSystems)
        {
            // Example: a rate of 40 with SmokeAmount 0.5 becomes a constant 20, and the particle
            // limit is halved and rounded down.
            float r = smoke.emission.rate.constantMax * maneuver.SmokeAmount;
            ParticleSystem.EmissionModule emission = smoke.emission;
            emission.rate = new ParticleSystem.MinMaxCurve(r, r);
            smoke.maxParticles = Mathf.FloorToInt(smoke.maxParticles * maneuver.SmokeAmount);
        }
        base.Start();
        startTime = Time.time;
        started = true;

        state = player.NextAt(0);
        currentGearState = state.gear;
        var animations = GetComponentsInChildren<Animation>();
        foreach (var animation in animations)
        {
            // The clip's end is the up pose: UP holds it at normalized time 1, DOWN at 0, and
            // speed 0 keeps it still.
            animation["gear"].normalizedTime = state.gear == eGearState.UP ? 1 : 0;
            animation["gear"].speed = 0f;
            animation.Blend("gear");
        }
        if (hookState != state.hook)
        {
            hookState = state.hook;
        }
        foreach (var hookgr in hooksGraphics)
        {
            // The hook turns hookState times 60 degrees around X, so state 1 gives 60 degrees.
            hookgr.localEulerAngles = Vector3.right * hookState * 60;
        }
    }

    /// <summary>
    /// Plays the gear clip forward toward the up pose; GearDown plays it backward from 1 to 0.
    /// </summary>
    public void GearUp()
    {
        currentGearState = eGearState.UP;
        var animations = GetComponentsInChildren<Animation>();
        foreach (var animation in animations)
        {
            animation["gear"].normalizedTime = 0;
            animation["gear"].speed = 1f;
            animation.Blend("gear");
        }
    }

    public void GearDown()
    {
        currentGearState = eGearState.DOWN;
        var animations = GetComponentsInChildren<Animation>();
        foreach (var animation in animations)
        {
            animation["gear"].normalizedTime = 1;
            animation["gear"].speed = -1f;
            animation.Blend("gear");
        }
    }

    public float time()
    {
        return Time.time - startTime;
    }


    public bool isFinish(float tollerance)
    {
        // Example: TotalTime 30 and tolerance 2 report finished from 28 s after Start.
        return (Time.time - startTime >= player.TotalTime - tollerance);
    }

    public float AdditiveTotalTime(float tollerance)
    {
        return player.TotalTime - tollerance;
    }


    void FixedUpdate()
    {
        if (Master.GameState == eGameState.PLAYING && !Master.Replay && started)
        {
            // NextAt only moves forward, which matches the steadily growing elapsed time.
            state = player.NextAt(Time.time - startTime);
            transform.localPosition = state.position;
            transform.localRotation = state.rotation;
            ManageSmoke(state.smoke);
            if (currentGearState != state.gear)
            {
                if (state.gear == eGearState.DOWN)
                {
                    GearDown();
                }
                else
                {
                    GearUp();
                }
            }
            soundManager.power = state.thottle;
            hookState = state.hook;
            foreach (var hookgr in hooksGraphics)
            {
                // Each step covers a Time.deltaTime fraction of the remaining angle, so the hook
                // eases toward its target.
                hookgr.localEulerAngles = Vector3.Lerp(hookgr.localEulerAngles, Vector3.right * hookState * 60, Time.deltaTime);
            }
        }

    }

    public void ManageSmoke(bool smoking)
    {
        // Only the first system is checked, so SmokeSystems must not be empty; stopping smoke
        // pauses the systems.
        if (SmokeSystems[0].isPlaying != smoking)
        {
            foreach (ParticleSystem p in SmokeSystems)
            {
                if (smoking)
                    p.Play();
                else
                if (p.isPlaying)
                    p.Pause();
            }
        }
    }

    public override ObjectFrame RecordReplayFrame()
    {
        // Position and angles are world values here, while FixedUpdate writes local ones.
        return new AircraftBotFrame()
        {
            EulerAngles = transform.eulerAngles,
            Position = transform.position,
            GearState = state.gear,
            Smoke = state.smoke,
            Potenza = state.thottle,
            hookState = hookState,
            Airbrake = state.brake,
        };
    }

    public override void InitReplay(ObjectFrame Frame)
    {
        AircraftBotFrame frame = (AircraftBotFrame)Frame;
        base.InitReplay(frame);
        foreach (ParticleSystem p in SmokeSystems)
        {
            // Old particles are cleared, and gear and hook are snapped rather than animated.
            p.Clear();
        }
        ManageSmoke(frame.Smoke);
        soundManager.power = frame.Potenza;
        var animations = GetComponentsInChildren<Animation>();
        foreach (var animation in animations)
        {
            animation["gear"].normalizedTime = frame.GearState == eGearState.UP ? 1 : 0;
            animation["gear"].speed = 0f;
            animation.Blend("gear");
        }
        currentGearState = frame.GearState;
        if (hookState != frame.hookState)
        {
            hookState = frame.hookState;
        }
        foreach (var hookgr in hooksGraphics)
        {
            hookgr.localEulerAngles = Vector3.right * hookState * 60;
        }
    }

    public override void SetReplayFrame(ObjectFrame Frame)
    {
        AircraftBotFrame frame = (AircraftBotFrame)Frame;
        // Unlike InitReplay, gear changes play the animation and the hook eases in.
        base.SetReplayFrame(frame);
        ManageSmoke(frame.Smoke);
        soundManager.power = frame.Potenza;
        if (currentGearState != frame.GearState)
        {
            if (frame.GearState == eGearState.DOWN)
            {
                GearDown();
            }
            else
            {
                GearUp();
            }
        }
        hookState = frame.hookState;
        foreach (var hookgr in hooksGraphics)
        {
            hookgr.localEulerAngles = Vector3.Lerp(hookgr.localEulerAngles, Vector3.right * hookState * 60, Time.deltaTime);
        }
    }


    public class AircraftBotFrame : ReplayObject.ObjectFrame
    {
        /// <summary>
        /// Carries the throttle value, which drives the engine sound during replay.
        /// </summary>
        public float Potenza;
        public eGearState GearState;
        public bool Smoke;
        public int hookState;
        public float Airbrake;
    }
}
