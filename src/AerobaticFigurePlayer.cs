/*
 * Plays an aerobatic figure as an editor preview and can record it back into the figure. Build
 * spawns one flying object per Maneuver under a new RSequencerManager parented to showCenter,
 * links each to an RSequencer script and optional follow cameras, and names EndAnimation as the
 * manager's end event. Record rebuilds the scene with recording on, and FixedUpdate then samples
 * every pilot about ten times a second. When the sequence ends, EndAnimation writes the samples
 * into each Maneuver, clips short rudder bursts and rebuilds the briefing, then rebuilds and
 * replays so the preview loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 
/// EDITOR - da AerobaticFigure
/// </summary>	
public class AerobaticFigurePlayer : MonoBehaviour
{
    /// <summary>
    /// Samples per second; FixedUpdate takes a sample once more than 1/10 = 0.1 s has passed since
    /// the last one.
    /// </summary>
    const int RECORD_FRAME_TARGET = 10;
    
    public AerobaticFigure figure;
    /// <summary>
    /// Parent of all built objects; the manager sits at its origin with identity rotation and
    /// scale, so Maneuver start positions are relative to it.
    /// </summary>
    public GameObject showCenter;

    /// <summary>
    /// Recreated by every Build and destroyed by Remove; Build turns auto play off, so Start and
    /// EndAnimation call Play explicitly.
    /// </summary>
    private RSequencerManager rsmanager;
    /// <summary>
    /// Maneuver followed when showMultiCameras is off; Build resets it to 0 when it is past the
    /// last maneuver.
    /// </summary>
    public int cameraTarget;

    [HideInInspector] public float recordTime;
    [HideInInspector] public bool recording;
    [HideInInspector] public float startRecording;

    /// <summary>
    /// One sample list per maneuver, indexed like figure.Maneuvers and pilots; created by Record.
    /// </summary>
    List<PilotState>[] records;

    ScriptPilot[] pilots;
    RSequencer[] sequencers;
    AerobaticFigureEditorCamera[] cameras;

    public AerobaticFigureBriefingPlayer BriefingPlayer;
    public int PlayBriefingAs;

    /// <summary>
    /// Record sets this to -99999 so the first FixedUpdate check always passes.
    /// </summary>
    float lastRecording;
    public bool showMultiCameras = true;
    public String TestLevel = "EC1";
    public bool showZoomed = true;

    void Awake()
    {
        Build();

        BuildBriefing();
    }

    void Start()
    {
        rsmanager.Play();
    }

    public void BuildBriefing()
    {
        // The briefing is built only when the player and figure exist, the index is in range, the
        // first maneuver already has samples and a camera script is set; otherwise only a warning
        // is logged.
        if (BriefingPlayer != null &&
            figure != null &&
            figure.Maneuvers != null &&
            PlayBriefingAs < figure.Maneuvers.Length &&
            figure.Maneuvers[0].recorded != null &&
            figure.Maneuvers[0].recorded.Length > 0 &&
            !string.IsNullOrEmpty(figure.cameraScript))
        {
            BriefingPlayer.Build(figure, PlayBriefingAs);
        }
        else
        {
            Debug.LogWarning("BuildBriefing not completed.");
        }
    }

    public void EndAnimation()
    {
        if (recording)
        {
            recording = false;
            for (int e = 0; e < records.Length; e++)
            {
                // Assumes records still has one list per maneuver, as Record created it.
                figure.Maneuvers[e].recorded = records[e].ToArray();
            }

            ElaborateRudderTimeClipping();

            BuildBriefing();
        }
        Remove();
        Build();

        rsmanager.Play();
    }

    /// <summary>
    /// Clamps short rudder bursts in two passes. A burst starts at a sample with absolute rudder
    /// (inputs.y) above MinimumShowedRudder and ends at the next sample below it. Pass one marks a
    /// burst as kept when it lasted longer than MinimumShowedRudderTime; pass two clamps rudder to
    /// plus or minus MinimumShowedRudder inside bursts not kept. Example with 0.1 and 0.15: rudder
    /// 0.4 from t=1.0, under 0.1 at t=1.1, lasts 0.1 s, so 0.4 becomes 0.1. A burst still open at
    /// the last sample gets no decision and stays unchanged.
    /// </summary>
    void ElaborateRudderTimeClipping()
    {
        foreach (Maneuver item in figure.Maneuvers)
        {
            List<bool> ClipRudderDecisions = new List<bool>();
            // True while inside a burst.
            bool zeroed = false;
            float last = 0.0f;
            foreach (PilotState rec in item.recorded)
            {
                if (!zeroed)
                {
                    if (Mathf.Abs(rec.inputs.y) > item.MinimumShowedRudder)
                    {
                        zeroed = true;
                        last = rec.time;
                    }
                }
                else if (Mathf.Abs(rec.inputs.y) < item.MinimumShowedRudder)
                {
                    zeroed = false;
                    if (rec.time - last > item.MinimumShowedRudderTime)
                    {
                        ClipRudderDecisions.Add(true);
                    }
                    else
                    {
                        ClipRudderDecisions.Add(false);
                    }
                }
            }

            //Second pass
            zeroed = false;
            // Index of the current burst, so decisions are read in the order pass one added them.
            int sequences = 0;
            foreach (PilotState rec in item.recorded)
            {
                if (!zeroed)
                {
                    if (Mathf.Abs(rec.inputs.y) > item.MinimumShowedRudder)
                    {
                        zeroed = true;
                        // Assigning rec.inputs changes the stored sample in item.recorded.
                        if (sequences < ClipRudderDecisions.Count && !ClipRudderDecisions[sequences])
                            rec.inputs = new Vector3(rec.inputs.x, Mathf.Clamp(rec.inputs.y, -item.MinimumShowedRudder, item.MinimumShowedRudder), rec.inputs.z);
                    }
                }
                else
                {
                    if (sequences < ClipRudderDecisions.Count && !ClipRudderDecisions[sequences])
                        rec.inputs = new Vector3(rec.inputs.x, Mathf.Clamp(rec.inputs.y, -item.MinimumShowedRudder, item.MinimumShowedRudder), rec.inputs.z);
                    // Clamping leaves values already under the threshold unchanged, so each burst
                    // ends at the same sample as in pass one.
                    if (Mathf.Abs(rec.inputs.y) < item.MinimumShowedRudder)
                    {
                        zeroed = false;
                        sequences++;
                    }
                }

            }
        }
    }

    void Remove()
    {
        // Destroy only takes effect after the current frame, so the old aircraft are first moved
        // far away to keep them out of view until then.
        rsmanager.gameObject.transform.position = new Vector3(10000f, 10000f, 10000f);
        Destroy(rsmanager.gameObject);
    }

    /// <summary>
    /// The lists are created after Build, sized to the same maneuver count as pilots.
    /// </summary>
    public void Record()
    {
        BriefingPlayer.gameObject.SetActive(false);
        Remove();
        recording = true;

        Build();
        rsmanager.Play();
        records = new List<PilotState>[figure.Maneuvers.Length];
        for (int a = 0; a < records.Length; a++)
        {
            records[a] = new List<PilotState>();
        }

        lastRecording = recordTime = -99999;
        startRecording = Time.time;
    }

    void RecordInstant(float time)
    {
        lastRecording = time;
        for (int a = 0; a < records.Length; a++)
        {
            // Every list gets one sample at the same recordTime, keeping all lists aligned index
            // by index.
            records[a].Add(new PilotState(pilots[a], time));
        }
    }

    void FixedUpdate()
    {
        if (recording)
        {
            recordTime = Time.time - startRecording;
            if (recordTime - lastRecording > 1.0f / RECORD_FRAME_TARGET)
            {
                RecordInstant(recordTime);
            }
        }
    }

    /// <summary>
    /// Build does not destroy the previous manager, so Record and EndAnimation call Remove before
    /// it.
    /// </summary>
    void Build()
    {
        GameObject prsequence = new GameObject();
        prsequence.transform.parent = showCenter.transform;
        prsequence.transform.localPosition = Vector3.zero;
        prsequence.transform.localEulerAngles = Vector3.zero;
        prsequence.transform.localScale = Vector3.one;
        prsequence.name = "RSequencerManager";
        rsmanager = prsequence.AddComponent<RSequencerManager>();
        rsmanager.m_AutoPlay = false;
        rsmanager.m_EventTarget = gameObject;
        rsmanager.m_EventEndName = "EndAnimation";
        sequencers = new RSequencer[figure.Maneuvers.Length];
        pilots = new ScriptPilot[figure.Maneuvers.Length];

        if (showMultiCameras)
            cameras = new AerobaticFigureEditorCamera[figure.Maneuvers.Length];
        else
        {
            cameras = new AerobaticFigureEditorCamera[1];
            if (cameraTarget > figure.Maneuvers.Length - 1)
                cameraTarget = 0;
        }
        for (int a = 0; a < figure.Maneuvers.Length; a++)
        {
            Maneuver man = figure.Maneuvers[a];

            // The prefab must carry a ScriptPilot, read below, and is placed relative to the
            // container at the maneuver's start pose.
            GameObject player = GameObject.Instantiate(man.FlyObject);
            player.transform.parent = prsequence.transform;
            player.transform.localPosition = man.StartPosition;
            player.transform.localEulerAngles = man.orientation;
            player.transform.localScale = Vector3.one;
            player.name = string.Format("fly{0}", a);
            RSequencer sequence = player.AddComponent<RSequencer>();

            ScriptPilot pilot = player.GetComponent<ScriptPilot>();
            pilot.startPosition = man.StartPosition;
            pilot.startEulerAngles = man.orientation;

            // Entry 0 colors the main smoke and entry z colors other_Smoke[z - 1]; each enum value
            // indexes SmokeColors.
            if (man.overrideSmokeColor != null && man.overrideSmokeColor.Length > 0)
            {
                //Main Smoke
                pilot.m_Smoke.startColor = Maneuver.SmokeColors[(int)man.overrideSmokeColor[0]];

                //other smokes
                for (int z = 1; z < man.overrideSmokeColor.Length; z++)
                {
                    pilot.other_Smoke[z - 1].startColor = Maneuver.SmokeColors[(int)man.overrideSmokeColor[z]];
                }
            }

            sequence.Targets = new List<GameObject>() { showCenter };
            sequence.Inputs = man.Script;

            pilots[a] = pilot;
            sequencers[a] = sequence;

            //Manage Zoom of sub objects when they are not exported by rocket
            if (showZoomed)
            {
                // Children with no Collider anywhere below them are scaled up ten times.
                for (int sub = 0; sub < player.transform.childCount; sub++)
                {
                    var cls = player.transform.GetChild(sub).GetComponentsInChildren<Collider>();
                    if (cls.Length == 0) //The Smoke is always exported
                    {
                        player.transform.GetChild(sub).localScale = Vector3.one * 10f;
                    }
                }
            }

            if (showMultiCameras)
            {
                GameObject cameraHolder = new GameObject();
                Camera camera = cameraHolder.AddComponent<Camera>();
                // The holder has no parent, so this is a world position 30 units above and 30
                // behind the aircraft.
                camera.transform.localPosition = player.transform.up * 30 - player.transform.forward * 30;
                camera.transform.localEulerAngles = new Vector3(45, 0, 0);
                // Cameras stack in the right half of the screen; maneuver a gets strip n-1-a from
                // the bottom, so maneuver 0 is on top. With 4 maneuvers, maneuver 0 starts at y
                // 0.75 with height 0.2475.
                camera.rect = new Rect(new Vector2(0.5f, 1.0f / figure.Maneuvers.Length * (figure.Maneuvers.Length - 1 - a)), new Vector2(0.5f, 1.0f / figure.Maneuvers.Length * 0.99f));
                camera.cullingMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("OtherPlane"));
                AerobaticFigureEditorCamera edCamera = camera.gameObject.AddComponent<AerobaticFigureEditorCamera>();
                edCamera.target = player.transform;
                camera.farClipPlane = 30000;
                cameras[a] = edCamera;
                cameraHolder.name = string.Format("Camera_{0}", a);
                edCamera.cameraMode = man.EditorCameraMode;
            }
            else if (a == cameraTarget)
            {
                GameObject cameraHolder = new GameObject();
                Camera camera = cameraHolder.AddComponent<Camera>();
                camera.transform.localPosition = player.transform.up * 30 - player.transform.forward * 30;
                camera.transform.localEulerAngles = new Vector3(45, 0, 0);
                camera.rect = new Rect(new Vector2(0.5f, 0), new Vector2(0.5f, 1.0f));
                camera.cullingMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("OtherPlane"));
                AerobaticFigureEditorCamera edCamera = camera.gameObject.AddComponent<AerobaticFigureEditorCamera>();
                edCamera.target = player.transform;
                camera.farClipPlane = 30000;
                cameras[0] = edCamera;
                cameraHolder.name = string.Format("Camera_{0}", a);
                edCamera.cameraMode = man.EditorCameraMode;
            }
        }

        /*
         * Serve per dire ai simboli "showCenter" chi sono tutti i target di movimento */
        List<GameObject> targets = new List<GameObject>();
        // Every sequencer gets this same list instance: showCenter, then each pilot's object in
        // maneuver order.
        targets.Add(showCenter);
        foreach (ScriptPilot sp in pilots)
            targets.Add(sp.gameObject);
        foreach (RSequencer rSequencer in sequencers)
        {
            rSequencer.Targets = targets;
        }

    }

    public void Play()
    {
        Master.SelectedPlayBox = PlayBox.PlayBoxes.FirstOrDefault(a => a.ID == TestLevel);
        // The tick count is truncated to int to form the seed.
        UnityEngine.Random.seed = (int)(DateTime.Now.Ticks);
        Resources.UnloadUnusedAssets();
        try
        {
            SceneManager.LoadScene(Master.SelectedPlayBox.sceneName);
        }
        catch (Exception ex)
        {
            // The error is logged and the exception is passed on to the caller.
            Debug.LogErrorFormat("Error loading scene {0}\n{1}", "Levels/" + Master.SelectedPlayBox.levelName, ex.Message);
            throw ex;
        }
    }
}
