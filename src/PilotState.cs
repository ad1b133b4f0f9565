/*
 * Holds one timed snapshot of an aircraft's pose, controls and discrete states, and blends between
 * snapshots. The constructors read from a ScriptPilot or an Aircraft. GetCopy and the two lerps
 * build fresh instances through the protected empty constructor. inputs packs pitch, roll and yaw
 * into x, y and z, which is why the trajectory renderers read yaw from inputs.z.
 */
using System;
using UnityEngine;

[Serializable]
public class PilotState
{
    public float time;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 inputs;
    public float thottle;
    public float brake;
    public bool smoke;
    public eGearState gear;
    public int hook;//0 - hook up, 1 - hook down, 2 - hook changin
    public float speed;
    protected PilotState() { }

    public PilotState(ScriptPilot pilot, float time)
    {
        this.time = time;
        position = pilot.transform.localPosition;
        rotation = pilot.transform.localRotation;

        inputs = new Vector3(pilot.PitchInput, pilot.RollInput, pilot.YawInput);
        thottle = pilot.ThrottleInput;
        brake = pilot.AirBrakes;
        smoke = pilot.smoking;
        gear = pilot.LandingGearState;
        speed = pilot.Velocita;
        hook = pilot.hookState;
    }
    public PilotState(Aircraft pilot, float time)
    {
        this.time = time;
        position = pilot.transform.localPosition;
        rotation = pilot.transform.localRotation;

        inputs = new Vector3(pilot.PitchInput, pilot.RollInput, pilot.YawInput);
        thottle = pilot.ThrottleInput;
        brake = pilot.AirBrakes;
        smoke = InputManager.ActiveInputManager.Smoke;
        gear = pilot.LandingGearState;
        speed = pilot.Velocita;
        // Aircraft snapshots set hook only to 0 or 1, and smoke comes from the active input
        // manager rather than the aircraft.
        hook = pilot.HookEnabled ? 1:0;
    }
    /// <summary>
    /// Same as the constructor above, but the position is moved by offset in the aircraft's local
    /// frame; an offset of (0,0,5) lands 5 units along its local forward axis.
    /// </summary>
    public PilotState(Aircraft pilot, float time, Vector3 offset)
    {
        this.time = time;
        position = pilot.transform.localPosition + pilot.transform.localRotation * offset;
        rotation = pilot.transform.localRotation;

        inputs = new Vector3(pilot.PitchInput, pilot.RollInput, pilot.YawInput);
        thottle = pilot.ThrottleInput;
        brake = pilot.AirBrakes;
        smoke = InputManager.ActiveInputManager.Smoke;
        gear = pilot.LandingGearState;
        speed = pilot.Velocita;
        hook = pilot.HookEnabled ? 1 : 0;
    }

    /// <summary>
    /// Every field is a value type, so the copy shares nothing with the original.
    /// </summary>
    public PilotState GetCopy()
    {
        return new PilotState()
        {
            time = time,
            position = position,
            rotation = rotation,
            inputs = inputs,
            thottle = thottle,
            brake = brake,
            smoke = smoke,
            gear = gear,
            hook = hook,
            speed = speed
        };
    }

    /// <summary>
    /// t is clamped to 0..1, and continuous fields blend, with rotation going through
    /// Quaternion.Lerp, which normalizes the result. smoke, gear and hook switch to the target's
    /// values from t = 0.5 on: 0.49 keeps from's values and 0.5 takes to's.
    /// </summary>
    public static PilotState Lerp(PilotState from, PilotState to, float t)
    {
        float clamp = Mathf.Clamp01(t);
        return new PilotState()
        {
            time = Mathf.Lerp(from.time, to.time, clamp),
            position = Vector3.Lerp(from.position, to.position, clamp),
            rotation = Quaternion.Lerp(from.rotation, to.rotation, clamp),
            inputs = Vector3.Lerp(from.inputs, to.inputs, clamp),
            thottle = Mathf.Lerp(from.thottle, to.thottle, clamp),
            brake = Mathf.Lerp(from.brake, to.brake, clamp),
            speed = Mathf.Lerp(from.speed, to.speed, clamp),
            smoke = clamp >= 0.5f ? to.smoke : from.smoke,
            gear = clamp >= 0.5f ? to.gear : from.gear,
            hook = clamp >= 0.5f ? to.hook : from.hook
        };
    }

    /// <summary>
    /// Cheaper blend: only time, position and rotation are interpolated. inputs, throttle, brake
    /// and speed stay at from's values, and the discrete states always take to's.
    /// </summary>
    public static PilotState FastLerp(PilotState from, PilotState to, float t)
    {
        float clamp = Mathf.Clamp01(t);
        return new PilotState()
        {
            time = Mathf.Lerp(from.time, to.time, clamp),
            position = Vector3.Lerp(from.position, to.position, clamp),
            rotation = Quaternion.Lerp(from.rotation, to.rotation, clamp),
            inputs = from.inputs,
            thottle = from.thottle,
            brake = from.brake,
            smoke = to.smoke,
            gear = to.gear,
            hook = to.hook,
            speed = from.speed,
        };
    }
}
