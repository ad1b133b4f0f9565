/*
 * Draws a ribbon mesh along a recorded maneuver's path that shows its rudder input. Start creates
 * a ManeuverPlayer, pre-runs processTime over the first four seconds and backdates the trajectory
 * clock; Update then advances that clock with game time. Each processTime step that has moved or
 * turned enough calls AddLine to append one cross-section, trims the oldest section once the strip
 * is long, and calls BuildMesh to push the lists to the shared mesh. The vertex, UV and index
 * lists stay in lockstep: four vertices and UVs per section and, after the first, twelve indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManeuverRudderTrajectoryRender : MonoBehaviour
{
    public Maneuver maneuver;

    [TooltipAttribute("Distance in meter from points of strip and size of strip")]
    [RangeAttribute(5, 50)]
    [Space(20)]
    public float stepDistance = 50;
    /// <summary>
    /// Length of each band from the base point along sd, the aircraft's local down axis.
    /// </summary>
    public float TrailerWidth = 25;
    [RangeAttribute(5, 100)]
    public int cutStripAfterSteps = 10;
    /// <summary>
    /// Sideways offset of the right and left bands from the base point.
    /// </summary>
    public float rightWidth = 15;
    /// <summary>
    /// Heading change in degrees that forces a new section before stepDistance is covered.
    /// </summary>
    public float angleLimit = 5;

    /// <summary>
    /// Direction, in aircraft space, in which each band extends from the base point.
    /// </summary>
    [TooltipAttribute("Late direction of object")]
    [Space(20)]
    private Vector3 sd = Vector3.down;

    public Gradient colors;

    [HideInInspector]
    public float CutSecondForFade = 3; //Длительность для затухание


    private List<Vector3> vt;
    private List<Vector2> uv;
    private List<int> tr;

    private MeshFilter filter;

    private Vector3 lastPosition = Vector3.zero;
    private float sqrStepDistance;

    private ManeuverPlayer player;
    private float currentTrajectoryTime;
    private float trajectoryStartTime;

    private MeshRenderer render;

    /// <summary>
    /// Forward direction at the last added section; it starts as the zero vector.
    /// </summary>
    private Vector3 forwardPrev;

    private void Awake()
    {
        // Compared against a squared distance, so a new segment starts once the path has moved
        // stepDistance.
        sqrStepDistance = stepDistance * stepDistance;
        filter = GetComponent<MeshFilter>();
        render = GetComponent<MeshRenderer>();
        render.enabled = false;
        // The lists are empty here, so BuildMesh only hides the renderer.
        Clear();
    }

    private void Start()
    {
        Clear();

        player = new ManeuverPlayer(maneuver, ManeuverPlayer.LerpQuality.ForPlayer);
        // The first distance check measures from the maneuver's start position.
        lastPosition = player.StateAtBegin().position;

        //Запускаем симуляцию

        const float exituationTime = 4.0f;
        currentTrajectoryTime = 0;
        // Steps in 0.1 s increments to roughly 4 s, so the strip already covers the opening of the
        // maneuver when it appears.
        while (currentTrajectoryTime <= exituationTime)
        {
            processTime(currentTrajectoryTime);
            currentTrajectoryTime += 0.1f;
        }
        // Backdates the start so that Time.time - trajectoryStartTime resumes where the pre-run
        // stopped.
        trajectoryStartTime = Time.time - currentTrajectoryTime;

        // Shown at once only in control modes below 2; BuildMesh also enables it whenever the game
        // state is PLAYING.
        if (StateManager.ActiveStateManager.ControlMode < 2)
            render.enabled = true;
    }

    public void Clear()
    {
        vt = new List<Vector3>();
        uv = new List<Vector2>();
        tr = new List<int>();

        BuildMesh();
    }

    /// <summary>
    /// Appends one cross-section of two vertex pairs, one at each side of the base point, with the
    /// outer vertex of each pair pushed TrailerWidth along sd. The z of i is yaw (PilotState packs
    /// pitch, roll, yaw) and decides which band is closed back to the previous section.
    /// </summary>
    public void AddLine(Vector3 position, Quaternion rotation, Vector3 i)
    {
        var off = Level.ActiveLevel.ActiveAircraft.RibonOffset;

        // The base point sits one unit below the path along the aircraft's up axis, plus the
        // aircraft's ribbon offset in its own frame.
        Vector3 basePosition = position - rotation * Vector3.up + rotation * off;

        Vector3 sd2 = rotation * sd;
        Vector3 r = rotation * Vector3.right * rightWidth;

        // count is the index of this section's first vertex; the previous section sits at count-4
        // to count-1 as right outer, right inner, left outer, left inner.
        int count = vt.Count;

        // u is constant; v is 1 on the outer edge and 0 on the base edge.
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));

        vt.Add(basePosition + r + sd2 * TrailerWidth);
        vt.Add(basePosition + r);
        vt.Add(basePosition - r + sd2 * TrailerWidth);
        vt.Add(basePosition - r);

        // The first section has nothing to connect to, so it adds no indices.
        if (vt.Count > 4)
        {
            // Yaw above the threshold closes the right band with triangles (count-4, count-3,
            // count) and (count, count-3, count+1); with count 8 that is 4,5,8 and 8,5,9.
            if (i.z > maneuver.MinimumShowedRudder)
            {
                tr.Add(count - 4);
                tr.Add(count + 1 - 4);
                tr.Add(count + 2 - 2);
                tr.Add(count + 2 - 2);
                tr.Add(count + 1 - 4);
                tr.Add(count + 3 - 2);
            }
            else
            {
                // Six copies of one index make zero-area triangles, so every section still adds
                // exactly twelve indices. The trimming in processTime relies on that.
                tr.Add(count - 2 - 2);
                tr.Add(count - 2 - 2);
                tr.Add(count - 2 - 2);
                tr.Add(count - 2 - 2);
                tr.Add(count - 2 - 2);
                tr.Add(count - 2 - 2);
            }

            // Yaw below the negative threshold closes the left band between the previous left pair
            // (count-2, count-1) and the new one (count+2, count+3).
            if (i.z < -maneuver.MinimumShowedRudder)
            {
                tr.Add(count + 2);
                tr.Add(count + 1 - 2);
                tr.Add(count - 2);
                tr.Add(count + 3);
                tr.Add(count + 1 - 2);
                tr.Add(count + 2);
            }
            else
            {
                // Zero-area filler for the left band, again six indices.
                tr.Add(count + 2);
                tr.Add(count + 2);
                tr.Add(count + 2);
                tr.Add(count + 2);
                tr.Add(count + 2);
                tr.Add(count + 2);
            }
        }
    }

    public void BuildMesh()
    {
        // Empty lists hide the renderer and leave the mesh as it was.
        if (vt.Count == 0)
        {
            render.enabled = false;
            return;
        }

        if (filter.sharedMesh == null)
            filter.sharedMesh = new Mesh();

        Mesh ms = filter.sharedMesh;
        ms.vertices = vt.ToArray();
        ms.uv = uv.ToArray();
        ms.triangles = tr.ToArray();

        filter.sharedMesh = ms;
        // The renderer is enabled only while playing; in other states it keeps its current
        // visibility.
        if (Master.GameState == eGameState.PLAYING)
            render.enabled = true;

        filter.sharedMesh.RecalculateBounds();
        filter.sharedMesh.RecalculateNormals();
    }

    public void UpdateVertex()
    {
        // Pushes only positions and bounds, through filter.mesh rather than sharedMesh; UVs and
        // indices stay as last built.
        filter.mesh.vertices = vt.ToArray();
        filter.mesh.RecalculateBounds();
    }

    private void Update()
    {
        // Replay hides the strip and stops later Update calls; this frame still runs to the end.
        if (Master.Replay)
        {
            render.enabled = false;
            enabled = false;
        }

        currentTrajectoryTime = Time.time- trajectoryStartTime;
        var color = colors.Evaluate(MagneticTrailer.Quality);

        // With the default CutSecondForFade of 3 and a TotalTime of 20, sections are added until
        // 15 s. Alpha then falls from 1 at 15 s to 0 at 16 s, and the object deactivates after 17
        // s.
        if (currentTrajectoryTime < player.TotalTime - (CutSecondForFade+2.0f))
        {
            processTime(currentTrajectoryTime);
        }
        else
        {
            color.a = Mathf.Clamp01(player.TotalTime - (CutSecondForFade + 1.0f) - currentTrajectoryTime);
            if (currentTrajectoryTime > player.TotalTime - (CutSecondForFade))
                gameObject.SetActive(false);
        }

        // Sets the color on the shared material, so every renderer using that material gets it.
        render.sharedMaterial.color = color;
    }

    private void processTime(float time)
    {
        var state = player.NextAt(time);
        //Считаем на сколько мы отклонились от последней
        if ((state.position - lastPosition).sqrMagnitude >= sqrStepDistance || 
            Vector3.Angle(forwardPrev, state.rotation * Vector3.forward) > angleLimit)
        {
            int vc = vt.Count;
            AddLine(state.position, state.rotation, state.inputs);
            
            // With the default cutStripAfterSteps of 10, trimming starts past 160 vertices (40
            // sections). It drops the oldest section's four vertices and UVs and the twelve
            // indices that joined it to the next section.
            if (vt.Count > cutStripAfterSteps * 16)
            {
                for (int i = 0; i < 4; i++)
                {
                    vt.RemoveAt(0);
                    uv.RemoveAt(0);
                }
                for (int i = 0; i < 12; i++)
                    tr.RemoveAt(0);

                // Each remaining index drops by four to point at the shifted vertices.
                for (int i = 0; i < tr.Count; i++)
                    tr[i] -= 4;
            }

            //Строим меш
            BuildMesh();
            // These update only when a section is added, so both thresholds measure from the last
            // section, not the last frame.
            lastPosition = state.position;
            forwardPrev = state.rotation * Vector3.forward;
        }
    }
}
