/*
 * Describes one flying object of an aerobatic figure: start pose, script, prefab, editor camera
 * mode, smoke and audio settings, rudder clipping limits and the recorded PilotState samples
 * played back elsewhere. GetCopy duplicates it with copied samples, and the nested Serializable
 * class keeps just pose, samples and role, from which the second constructor rebuilds a Maneuver.
 */
using System;
using UnityEngine;


[Serializable]
public class Maneuver
{
    public Vector3 StartPosition;
    public Vector3 orientation;
    public TextAsset Script;
    public GameObject FlyObject;
    public AerobaticFigureEditorCamera.CameraMode EditorCameraMode;

    public float TimeCutFromStart;
    public float TimeCutFromEnd;

    public PilotState[] recorded = null;

    public int BriefingTrailerGroup;

    public string playAsCollection;

    [Header("Permette di sovrascrivere i colori dell'oggetto volante (1 o n perchè potrebbe essere una formazione")]
    public SmokeColor[] overrideSmokeColor;
    public float SmokeAmount = 1f;
    public float AudioVolume = 0.1f;
    public Vector3 BriefingOffset = Vector3.zero;
    /// <summary>
    /// Rudder above this size counts as a burst; bursts no longer than MinimumShowedRudderTime are
    /// clamped to it.
    /// </summary>
    public float MinimumShowedRudder = 0.1f;
    public float MinimumShowedRudderTime = 0.15f;

    public Maneuver GetCopy()
    {
        Maneuver m = new Maneuver();
        m.StartPosition = this.StartPosition;
        m.orientation = this.orientation;
        m.Script = this.Script;
        m.FlyObject = this.FlyObject;
        m.TimeCutFromStart = this.TimeCutFromStart;
        m.TimeCutFromEnd = this.TimeCutFromEnd;
        m.EditorCameraMode = this.EditorCameraMode;
        m.playAsCollection = playAsCollection;
        m.overrideSmokeColor = overrideSmokeColor;
        m.MinimumShowedRudder = MinimumShowedRudder;
        m.MinimumShowedRudderTime = MinimumShowedRudderTime;
        m.BriefingOffset = BriefingOffset;
        m.BriefingTrailerGroup = BriefingTrailerGroup;
        m.AudioVolume = AudioVolume;
        m.SmokeAmount = SmokeAmount;
        // recorded must not be null here; samples are copied one by one, but overrideSmokeColor is
        // shared.
        m.recorded = new PilotState[recorded.Length];
        for (int a = 0; a < this.recorded.Length; a++)
        {
            m.recorded[a] = recorded[a].GetCopy();
        }
        return m;
    }

    public enum Role
    {
        LineaDavanti,
        Rombetto,
        Solista
    }

    public Maneuver()
    {

    }

    public Maneuver(Serializable ser, GameObject flyObject)
    {
        this.StartPosition = ser.StartPosition;
        this.orientation = ser.orientation;
        // Field initializers still apply, so SmokeAmount, AudioVolume and rudder limits keep their
        // defaults; the empty color array makes Build skip smoke overrides.
        this.Script = null;
        this.FlyObject = flyObject;
        this.BriefingOffset = Vector3.zero;
        this.EditorCameraMode = AerobaticFigureEditorCamera.CameraMode.Dynamic;
        this.recorded = ser.recorded;
        this.playAsCollection = null;
        this.overrideSmokeColor = new SmokeColor[0];
    }

    public enum SmokeColor { White, Red, Green }
    /// <summary>
    /// Indexed by casting SmokeColor, so its order must match that enum.
    /// </summary>
    public static Color[] SmokeColors = new Color[] { Color.white, Color.red, Color.green };

    [Serializable]
    public class Serializable
    {
        public Vector3 StartPosition;
        public Vector3 orientation;
        public PilotState[] recorded;
        public Role role;

        public Serializable(Maneuver man, Role _role)
        {
            this.StartPosition = man.StartPosition;
            this.orientation = man.orientation;
            // Stores the same sample array, not a copy.
            this.recorded = man.recorded;
            role = _role;
        }
    }
}
