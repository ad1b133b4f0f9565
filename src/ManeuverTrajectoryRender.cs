/*
 * Draws the smoke ribbon mesh along a recorded maneuver and reports smoke and landing-gear changes
 * as it goes. Start builds a ManeuverPlayer, pre-runs processTime over the first four seconds and
 * backdates the trajectory clock; Update then advances that clock with game time. processTime
 * samples the player, sends InGamePoints notifications when smoke or gear state flips, and tracks
 * the rudder sign. When the path has moved or turned enough, it adds a mesh section through
 * AddLine, trims the oldest section and calls BuildMesh. In control modes above 0 the strip never
 * fades out, and its alpha follows MagneticTrailer.Quality.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManeuverTrajectoryRender : MonoBehaviour
{
    public Maneuver maneuver;

    [TooltipAttribute("Distance in meter from points of strip and size of strip")]
    [RangeAttribute(5, 50)]
    [Space(20)]
    public float stepDistance = 50;
    public float TrailerWidth = 25;
    [RangeAttribute(5, 100)]
    public int cutStripAfterSteps = 10;
    public float rightWidth = 15;
    public float angleLimit = 5;

    /// <summary>
    /// Axis in aircraft space along which each cross-section spans TrailerWidth, centered on the
    /// base point.
    /// </summary>
    [TooltipAttribute("Late direction of object")]
    [Space(20)]
    private Vector3 StripDirection = Vector3.up;

    public Gradient colors;

    [HideInInspector]
    public float CutSecondForFade = 3; //Длительность для затухание

    private List<Vector3> vertices;
    private List<Vector2> uv;
    private List<int> triangles;

    private MeshFilter filter;

    private Vector3 lastPosition = Vector3.zero;
    private float sqrStepDistance;

    private ManeuverPlayer player;
    private float currentTrajectoryTime;
    private float trajectoryStartTime;
    
    /// <summary>
    /// Last smoke state reported. It starts false, so a maneuver that begins with smoke on reports
    /// SmokeOn during the pre-run at time 0.
    /// </summary>
    private bool smoke;
    private MeshRenderer render;

    private Vector3 forwardPrev;

    /// <summary>
    /// Gear-down flag from the last step.
    /// </summary>
    private bool gear;
    /// <summary>
    /// Sign of the last yaw input beyond the threshold: -1, 0 or 1.
    /// </summary>
    private int rudder;
    /// <summary>
    /// Latest sampled state, read by the debug label.
    /// </summary>
    private PilotState state;
    private void Awake()
    {
        sqrStepDistance = stepDistance * stepDistance;
        filter = GetComponent<MeshFilter>();
        render = GetComponent<MeshRenderer>();
        render.enabled = false;
        Clear();
    }

    private void Start()
    {
        Clear();

        player = new ManeuverPlayer(maneuver, ManeuverPlayer.LerpQuality.ForPlayer);
        lastPosition = player.StateAtBegin().position;
        gear = player.StateAtBegin().gear == eGearState.DOWN;
        //Запускаем симуляцию

        const float exituationTime = 4.0f;
        currentTrajectoryTime = 0;
        while (currentTrajectoryTime <= exituationTime)
        {
            processTime(currentTrajectoryTime);
            currentTrajectoryTime += 0.1f;
        }
        trajectoryStartTime = Time.time - currentTrajectoryTime;

        MagneticTrailer.startAircraftTime = Time.time;
        if (StateManager.ActiveStateManager.ControlMode < 2)
            render.enabled = true;
    }

    public void Clear()
    {
        vertices = new List<Vector3>();
        uv = new List<Vector2>();
        triangles = new List<int>();

        BuildMesh();
    }

    /// <summary>
    /// Appends one cross-section of four vertices. p1 and p2 lie TrailerWidth/2 on either side of
    /// the base point along StripDirection, and each is shifted right and left by rightWidth. From
    /// the second section on, both halves are always closed with twelve indices.
    /// </summary>
    public void AddLine(Vector3 position, Quaternion rotation)
    {
        var off = Level.ActiveLevel.ActiveAircraft.RibonOffset;

        // Only the aircraft's ribbon offset in its own frame is added here; there is no extra
        // one-unit shift.
        Vector3 basePosition = position + rotation * off;

        // position - smoke generator's position.
        Vector3 dir = rotation * StripDirection;
        Vector3 right = rotation * Vector3.right * rightWidth;

        Vector3 p1 = basePosition + dir * (TrailerWidth / 2);
        Vector3 p2 = basePosition + dir * (TrailerWidth / -2);

        // The previous section sits at count-4 to count-1 in the order p1 right, p2 right, p1
        // left, p2 left.
        int count = vertices.Count;


        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));

        vertices.Add(p1 + right);
        vertices.Add(p2 + right);
        vertices.Add(p1 - right);
        vertices.Add(p2 - right);

        if (vertices.Count > 4)
        {
            // Right half: (count-4, count-3, count) and (count, count-3, count+1); with count 4
            // that is 0,1,4 and 4,1,5.
            triangles.Add(count - 4 + 0);
            triangles.Add(count - 4 + 1);
            triangles.Add(count + 2 - 2);
            triangles.Add(count + 2 - 2);
            triangles.Add(count - 4 + 1);
            triangles.Add(count + 3 - 2);

            // Left half, between the previous left pair (count-2, count-1) and the new one
            // (count+2, count+3).
            triangles.Add(count + 2);
            triangles.Add(count + 1 - 2);
            triangles.Add(count - 2);
            triangles.Add(count + 3);
            triangles.Add(count + 1 - 2);
            triangles.Add(count + 2);
        }
    }

    public void BuildMesh()
    {
        // Empty lists hide the renderer. Otherwise the lists replace the shared mesh's data, and
        // the renderer turns on only while playing.
        if (vertices.Count == 0)
        {
            render.enabled = false;
            return;
        }

        if (filter.sharedMesh == null)
            filter.sharedMesh = new Mesh();

        Mesh ms = filter.sharedMesh;
        ms.vertices = vertices.ToArray();
        ms.uv = uv.ToArray();
        ms.triangles = triangles.ToArray();

        filter.sharedMesh = ms;
        if (Master.GameState == eGameState.PLAYING)
            render.enabled = true;

        filter.sharedMesh.RecalculateBounds();
        filter.sharedMesh.RecalculateNormals();
    }

    public void UpdateVertex()
    {
        // Pushes only positions and bounds through filter.mesh; UVs and indices stay as last
        // built.
        filter.mesh.vertices = vertices.ToArray();
        filter.mesh.RecalculateBounds();
    }

    private void Update()
    {
        if (Master.Replay)
        {
            render.enabled = false;
            enabled = false;
        }

        currentTrajectoryTime = Time.time- trajectoryStartTime;
        var color = colors.Evaluate(MagneticTrailer.Quality);

        if (StateManager.ActiveStateManager.ControlMode > 0)
        {
            // Worked values: Quality 0.5 gives (1 - 0.4/0.8)*2 = 1, Quality 0.9 gives 0, and
            // Quality 0.1 or less gives 2.
            color.a = (1f-Mathf.Clamp(MagneticTrailer.Quality - 0.1f, 0f, 0.9f) / 0.8f) * 2;
        }

        // Above control mode 0, sections keep being added to the end and the fade branch below is
        // never taken.
        if (currentTrajectoryTime < player.TotalTime - (CutSecondForFade+2.0f) || StateManager.ActiveStateManager.ControlMode > 0)
        {
            processTime(currentTrajectoryTime);
        }
        else
        {
            // With a TotalTime of 20 and the default of 3, alpha runs from 1 at 15 s to 0 at 16 s,
            // and the object deactivates after 17 s.
            color.a = Mathf.Clamp01(player.TotalTime - (CutSecondForFade + 1.0f) - currentTrajectoryTime);
            if (currentTrajectoryTime > player.TotalTime - (CutSecondForFade))
                gameObject.SetActive(false);
        }

        render.sharedMaterial.color = color;
    }

    private void _OnGUI()
    {
        GUILayout.Label(string.Format("smoke:{0}\ninput:{1}\ntime:{2}\nrudder:{3}", state.smoke, state.inputs, Time.time - trajectoryStartTime, rudder));
    }
    private void processTime(float time)
    {
        //Строим точку
        state = player.NextAt(time);

        // Notifies only on a change, so repeated samples with the same smoke state send nothing.
        if (state.smoke != smoke)
        {
            if (state.smoke)
            {
                InGamePoints.instance.NotifyAction(InGamePoints.ActionType.SmokeOn);
            }
            else
            {
                InGamePoints.instance.NotifyAction(InGamePoints.ActionType.SmokeOff);
            }
        
            smoke = state.smoke;
        }
        
        int thisRudder = 0;
        // inputs.z holds yaw; values within plus or minus MinimumShowedRudder count as 0.
        if (state.inputs.z < -maneuver.MinimumShowedRudder)
            thisRudder = -1;
        if (state.inputs.z > maneuver.MinimumShowedRudder)
            thisRudder = 1;
        
        if (thisRudder != rudder)
        {
            rudder = thisRudder;
        }

        bool thisGear = state.gear == eGearState.DOWN || state.gear == eGearState.TODOWN;
        if (thisGear != gear)
        {
            Debug.LogFormat("NOTIFY GEAR {0} at time {1}", state.gear, time);
            InGamePoints.instance.NotifyAction(thisGear? InGamePoints.ActionType.GearDown: InGamePoints.ActionType.GearUp);
            gear = thisGear;
        }

        //Считаем на сколько мы отклонились от последней
        if ((state.position - lastPosition).sqrMagnitude >= sqrStepDistance ||
            Vector3.Angle(forwardPrev, state.rotation * Vector3.forward) > angleLimit)
        {
            int vc = vertices.Count;
            AddLine(state.position, state.rotation);

            // The default cutStripAfterSteps of 10 trims past 320 vertices (80 sections): the
            // oldest section is removed and the indices shift down by four.
            if (vertices.Count > cutStripAfterSteps * 32)
            {
                for (int i = 0; i < 4; i++)
                {
                    vertices.RemoveAt(0);
                    uv.RemoveAt(0);
                }
                for (int i = 0; i < 12; i++)
                    triangles.RemoveAt(0);
                
                for (int i = 0; i < triangles.Count; i++)
                    triangles[i] -= 4;
            }

            //Строим меш
            BuildMesh();
            // Updated only when a section is added, so both thresholds measure from the last
            // section.
            lastPosition = state.position;
            forwardPrev = state.rotation * Vector3.forward;
        }
    }
}
