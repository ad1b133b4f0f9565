/*
 * Draws a trail behind TargetObject as two parallel ribbons, one on each side of it. Update calls
 * AddLine whenever the target has moved stepDistance or turned past angleLimit, trims the oldest
 * section once the trail is too long, then BuildMesh uploads the lists. The vertices, uv and
 * triangles lists stay in step: four vertices and four uvs per section, and twelve indices per gap
 * between sections.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof (Renderer))]
[RequireComponent(typeof (MeshFilter))]
public class LiveTrajectorRender : MonoBehaviour
{
    [Tooltip("Distance in meter from points of strip and size of strip")]
    [Range(5,50)]
    [Space(20)]
    public float stepDistance =50;
    public float TrailerWidth =25;
    [Range(5,100)]
    public int cutStripAfterSteps =10;
    [Space(20)]
    [Tooltip("Late direction of object")]
    private Vector3 StripDirection =Vector3.up;
    /// <summary>
    /// Each ribbon sits this far from the target along its right axis, so the two ribbons are 2 ×
    /// rightWidth apart.
    /// </summary>
    public float rightWidth =15;
    public float angleLimit =5;
    [Space(20)]
    public Transform TargetObject;
    public Gradient colors;
    Vector3 lastPosition=Vector3.zero;
    List<Vector3> vertices;
    List<Vector2> uv;
    List<int> triangles;
    MeshFilter filter;
    float sqrStepDistance;
    MeshRenderer render;
    Vector3 forwardPrev;
    void Awake()
    {
        // Compared against sqrMagnitude, so a new segment starts after stepDistance of travel.
        sqrStepDistance =stepDistance*stepDistance;
        filter =GetComponent<MeshFilter>();
        render =GetComponent<MeshRenderer>();
        render.enabled =false;
        Clear();
    }
    void Start()
    {
        Clear();
        lastPosition =TargetObject.position;
    }
    public void Clear()
    {
        vertices =new List<Vector3>();
        uv =new List<Vector2>();
        triangles =new List<int>();
        BuildMesh();
    }
    /// <summary>
    /// Moves the newest section to the target's current pose without adding one. It needs at least
    /// four vertices, otherwise the j-4 index is out of range.
    /// </summary>
    public void UpdateLastPoint()
    {
        Vector3 pos =TargetObject.position;
        Vector3 dir =TargetObject.rotation*StripDirection;
        Vector3 wide =TargetObject.right*rightWidth;
        Vector3 pos0 =pos+dir*(TrailerWidth/2);
        Vector3 pos1 =pos+dir*(TrailerWidth*-0.5f);
        int j =vertices.Count;

        vertices[j-4] =pos0+wide;
        vertices[j-3] =pos1+wide;
        vertices[j-2] =pos0-wide;
        vertices[j-1] =pos1-wide;
        BuildMesh();
    }
    public void AddLine()
    {
        Vector3 pos =TargetObject.position;
        Vector3 dir =TargetObject.rotation*StripDirection;
        Vector3 wide =TargetObject.right*rightWidth;
        Vector3 pos0 =pos+dir*(TrailerWidth/2);
        Vector3 pos1 =pos+dir*(TrailerWidth*-0.5f);
        int j =vertices.Count;


        // Every uv has u = 1, with v = 1 on the pos0 edge and v = 0 on the pos1 edge, so the
        // texture is sampled along a single column.
        uv.Add(new Vector2(1,1));
        uv.Add(new Vector2(1,0));
        uv.Add(new Vector2(1,1));
        uv.Add(new Vector2(1,0));



        vertices.Add(pos0+wide);
        vertices.Add(pos1+wide);
        vertices.Add(pos0-wide);
        vertices.Add(pos1-wide);


        // The first section only adds vertices. From then on, with j the first new index, j-4 and
        // j-3 join j and j+1 into the right ribbon's quad, and j-2 and j-1 join j+2 and j+3 into
        // the left ribbon's quad.
        if (vertices.Count>4)
        {
            triangles.Add(j-4);
            triangles.Add(j+1-4);
            triangles.Add(j+2-2);
            triangles.Add(j+2-2);
            triangles.Add(j+1-4);
            triangles.Add(j+3-2);
            triangles.Add(j+2);
            triangles.Add(j+1-2);
            triangles.Add(j-2);
            triangles.Add(j+3);
            triangles.Add(j+1-2);
            triangles.Add(j+2);
        }

    }
    public void BuildMesh()
    {
        // Clear arrives here with empty lists, so the renderer is hidden while the mesh keeps its
        // old data.
        if (vertices.Count==0)
        {
            render.enabled =false;
            return;
        }
        if (filter.sharedMesh==null)
        {
            filter.sharedMesh =new Mesh();
        }
        Mesh mesh =filter.sharedMesh;
        mesh.vertices =vertices.ToArray();
        mesh.uv =uv.ToArray();
        mesh.triangles=triangles.ToArray();

        if (Master.GameState== eGameState.PLAYING)
            render.enabled =true;
        filter.sharedMesh.RecalculateBounds();
        filter.sharedMesh.RecalculateNormals();
    }
    public void UpdateVertex()
    {
        filter.mesh.vertices =vertices.ToArray();

        filter.mesh.RecalculateBounds();
    }



    void Update()
    {
        if (Master.Replay)
        {
            render.enabled =false;
            enabled =false;
        }
        if (!TargetObject)
        {
            return;
        }
        if ((TargetObject.position-lastPosition).sqrMagnitude>=sqrStepDistance||Vector3.Angle(forwardPrev,TargetObject.forward)>angleLimit)
        {
            AddLine();
            // With cutStripAfterSteps = 10 the limit is 160 vertices. The 41st section makes 164;
            // removing four vertices and the oldest gap's twelve indices, then shifting the
            // remaining indices down by 4, brings the trail back to 40 sections.
            if (vertices.Count>cutStripAfterSteps*4*4)
            {
                for (int i=0; i<4; i++)
                {
                    vertices.RemoveAt(0);
                    uv.RemoveAt(0);
                }
                for (int i=0; i<12; i++)
                {
                    triangles.RemoveAt(0);
                }
                for (int i=0; i<triangles.Count; i++)
                {
                    triangles[i] =triangles[i]-4;
                }
            }
            BuildMesh();
            lastPosition=TargetObject.position;
            forwardPrev =TargetObject.forward;
        }
    }
}
