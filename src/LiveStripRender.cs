/*
 * Turns the motion of TargetObject into a two-sided ribbon mesh that trails behind it. Update
 * checks the target every frame. When the target has moved stepDistance or turned more than
 * angleLimit degrees, the old leading edge is set to u = 0 and AddLine appends a new edge with its
 * UVs, normals and triangles. The oldest edge is dropped once the strip holds more than
 * cutStripAfterSteps edges. Between steps, UpdateLastPoint drags the newest edge onto the target.
 * The four lists share one index space, so they must grow and shrink together before BuildMesh
 * copies them.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(MeshFilter))]
public class LiveStripRender : MonoBehaviour {

	[Space(20)]
	public Transform TargetObject;
	[Range(5, 50)]
	[Tooltip("Distance in meter from points of strip and size of strip")]
	[Space(20)]
	public float stepDistance = 50;

	public float TrailerWidth = 25;
	public int cutStripAfterSteps = 10;
	[Space(20)]
	[Tooltip("Late direction of object")]
	public Vector3 StripDirection = Vector3.right;

	private Vector3 lastPosition = Vector3.zero;

	private List<Vector3> vertices;
	private List<Vector3> normals;
	private List<Vector2> uv;
	private List<int> triangles;

	private MeshFilter filter;

	/// <summary>
	/// Squared once in Awake so Update can compare squared magnitudes, which means later changes to
	/// stepDistance are not picked up.
	/// </summary>
	private float sqrStepDistance;

	private Vector3 forwardPrev;

	/// <summary>
	/// Turn in degrees, measured from the forward stored at the last step, that forces a new edge
	/// even when the target has not travelled.
	/// </summary>
	private float angleLimit = 0.5f;

	void Awake () {
		sqrStepDistance = stepDistance * stepDistance;
		filter = GetComponent<MeshFilter>();
		GetComponent<Renderer>().enabled = false;
		Clear();
	}

	void OnEnable(){
		Clear();
		// The first step is measured from where the target is now, so TargetObject must be
		// assigned before this component is enabled.
		lastPosition = TargetObject.position;
	}

	public void Clear(){
		vertices = new List<Vector3>();
		uv = new List<Vector2>();
		triangles = new List<int>();
		normals = new List<Vector3>();
		BuildMesh();
	}

	/// <summary>
	/// Rewrites the newest four vertices and their UVs at the target's current pose. It needs at
	/// least four vertices.
	/// </summary>
	public void UpdateLastPoint(){
		Vector3 center = TargetObject.position;
		Vector3 directionStrip = TargetObject.rotation * StripDirection;
		Vector3 build1 = center + directionStrip * (TrailerWidth/2);
		Vector3 build2 = center + directionStrip*(TrailerWidth / -2);
		int vertLen = vertices.Count;
			vertices[vertLen - 4] = build1;
			vertices[vertLen - 3] = build2;
		vertices[vertLen - 2] = build1;
		vertices[vertLen - 1] = build2;
		

		if (((vertLen / 4) & 1) == 0){
		    uv[vertLen-4] = new Vector2(1,0.5f); 
		    uv[vertLen-3] = new Vector2(1,0); 
			uv[vertLen-2] = new Vector2(1,1); 
			uv[vertLen-1] = new Vector2(1,0.5f);
		}else{
			uv[vertLen-4] = new Vector2(1,0.5f); 
		    uv[vertLen-3] = new Vector2(1,0); 
			uv[vertLen-2] = new Vector2(1,1); 
			uv[vertLen-1] = new Vector2(1,0.5f); 
		}
			BuildMesh();
	}

	public void AddLine(){
		Vector3 center = TargetObject.position;
		Vector3 directionStrip = TargetObject.rotation * StripDirection;
		Vector3 build1 = center + directionStrip * (TrailerWidth/2);
		Vector3 build2 = center + directionStrip*(TrailerWidth / -2);
		// vertLen is the count before this edge, so the new vertices land at vertLen..vertLen+3
		// and the previous edge sits at vertLen-4..vertLen-1.
		int vertLen = vertices.Count;

		// The leading edge takes u = 1. Across the first pair v runs from 0.5 to 0, and across the
		// second pair from 1 to 0.5.
		if (((vertLen / 4) & 1) == 0){
				  uv.Add( new Vector2(1,0.5f) ); 
		        uv.Add( new Vector2(1,0) ); 
				uv.Add( new Vector2(1,1) ); 
				uv.Add( new Vector2(1,0.5f) );
		}else{
				  uv.Add( new Vector2(1,0.5f) ); 
		        uv.Add( new Vector2(1,0) ); 
				uv.Add( new Vector2(1,1) ); 
				uv.Add( new Vector2(1,0.5f) ); 
		}

		// Each end point is stored twice: the first pair feeds the front triangles and the second
		// pair the reversed back triangles, so each side keeps its own normal.
		vertices.Add(build1);
		vertices.Add(build2);
		vertices.Add(build1);
		vertices.Add(build2);

		if (vertices.Count > 4) {
			// After the four adds, index Count-5 is the previous edge's build2, so this is the
			// normal of the plane through the new edge and the step back to the old one; nor2 is
			// its reverse.
			Vector3 nor = Vector3.Cross (build1 - build2, build1 - this.vertices [this.vertices.Count - 1 - 4]).normalized;
			Vector3 nor2 = Vector3.Cross (build1 - this.vertices [this.vertices.Count - 1 - 4], build1 - build2).normalized;
			normals.Add (nor2);
			normals.Add (nor2);
			normals.Add (nor);
			normals.Add (nor);

			// With vertLen = 8, the front quad is (4,5,8),(8,5,9) and the back quad is
			// (10,7,6),(11,7,10).
			triangles.Add( vertLen - 4);
			triangles.Add( vertLen + 1 - 4);
			triangles.Add( vertLen + 2 - 2);
			triangles.Add( vertLen + 2 - 2);
			triangles.Add( vertLen + 1 - 4);
			triangles.Add( vertLen + 3 - 2);

			triangles.Add( vertLen + 2);
			triangles.Add( vertLen + 1 - 2);
			triangles.Add( vertLen - 2);
			triangles.Add( vertLen + 3);
			triangles.Add( vertLen + 1 - 2);
			triangles.Add( vertLen + 2);
		} else {
			// The first edge has no neighbour to span a plane with, so it gets an up normal.
			normals.Add (Vector3.up);
			normals.Add (Vector3.up);
			normals.Add (Vector3.up);
			normals.Add (Vector3.up);
		}
		
	}

	public void BuildMesh(){
		if (vertices.Count==0){
			GetComponent<Renderer>().enabled = false;
			return;
		}
		if (filter.sharedMesh == null) {
			filter.sharedMesh = new Mesh ();
		}


		
		Mesh mesh = filter.sharedMesh;
		// Clearing first lets the new arrays have any length. Vertices are set before triangles so
		// every index already points at a vertex.
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.normals = normals.ToArray ();
		GetComponent<Renderer>().enabled = true;
		mesh.RecalculateBounds ();
	}

	/// <summary>
	/// Replaces only positions, on filter.mesh, so the vertex count must match that mesh's current
	/// count.
	/// </summary>
	public void UpdateVertex(){
		filter.mesh.vertices = vertices.ToArray();
		filter.mesh.RecalculateBounds ();
	}
	
	void Update () {
		if (TargetObject==null) return;

		float sqrSumm = (this.TargetObject.position - this.lastPosition).sqrMagnitude;

		if (sqrSumm >= this.sqrStepDistance ||
			Vector3.Angle (this.forwardPrev, this.TargetObject.forward) > this.angleLimit) {
			int vertLen = vertices.Count;
			// The current leading edge is set to u = 0 before the new one is added, so each
			// segment spans u from 0 at its older edge to 1 at its newer edge.
			if (vertLen>=4){
				if (((vertLen / 4) & 1) == 0){
					this.uv[vertLen-4] = new Vector2(0,0.5f); 
		    		this.uv[vertLen-3] = new Vector2(0,0); 
					this.uv[vertLen-2] = new Vector2(0,1); 
					this.uv[vertLen-1] = new Vector2(0,0.5f);
				}else{
					this.uv[vertLen-4] = new Vector2(0,0.5f); 
		    		this.uv[vertLen-3] = new Vector2(0,0); 
					this.uv[vertLen-2] = new Vector2(0,1); 
					this.uv[vertLen-1] = new Vector2(0,0.5f); 
				}
			}
			AddLine();
			
			// With cutStripAfterSteps = 10, the 11th edge makes 44 vertices. The first four
			// entries of each list and the first segment's 12 indices are removed, and every
			// remaining index drops by 4 so it still names the same vertex.
			if (vertices.Count > cutStripAfterSteps * 4){
				vertices.RemoveAt(0);
				vertices.RemoveAt(0);
				vertices.RemoveAt(0);
				vertices.RemoveAt(0);
				
				uv.RemoveAt(0);
				uv.RemoveAt(0);
				uv.RemoveAt(0);
				uv.RemoveAt(0); 

				normals.RemoveAt(0);
				normals.RemoveAt(0);
				normals.RemoveAt(0);
				normals.RemoveAt(0);
				for (int i = 0; i < 12; i ++){
					triangles.RemoveAt(0);
				}

				for (int i = 0; i < triangles.Count; i ++){
					triangles[i] = triangles[i] - 4 ;
				}
			}
			
			BuildMesh();
			lastPosition = TargetObject.position;
			forwardPrev = TargetObject.forward;
		}else 
		if (vertices.Count>4){
			UpdateLastPoint();
		}
		
	}
}
