/*
 * Builds, once in Awake, a fixed two-sided ribbon along the path of a Maneuver. Build creates a
 * child transform as TargetObject and moves it through ManeuverPlayer states every 0.15 time
 * units. It applies the same distance-or-turn step, UV, segment and trimming rules as the live
 * strip to each pose. BuildMesh then runs once on the finished lists, and normals are computed by
 * the mesh rather than stored.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Renderer))]
public class ManeuverStripRender : MonoBehaviour {
	[Space(20)]
	public Transform TargetObject;
	[Tooltip("Distance in meter from points of strip and size of strip")]
	[Range(5, 50)]
	[Space(20)]
	public float stepDistance = 50;

	public float TrailerWidth = 25;
	public int cutStripAfterSteps = 10;
	[Space(20)]
	[Tooltip("Late direction of object")]
	public Vector3 StripDirection = Vector3.right;

	private Vector3 lastPosition = Vector3.zero;

	private List<Vector3> vertices;

	private List<Vector2> uv;
	private List<int> triangles;

	private MeshFilter filter;

	private float sqrStepDistance;
	
	/// <summary>
	/// Read only by Build, which runs from Awake, so it must be set before the component wakes.
	/// </summary>
	public Maneuver manovra;
	private ManeuverPlayer player;
	private Vector3 forwardPrev;

	private float angleLimit = 0.5f;

	void Awake () {
		sqrStepDistance = stepDistance*stepDistance;
		filter = GetComponent<MeshFilter>();
		GetComponent<Renderer>().enabled = false;
		// The BuildMesh call inside Clear finds no vertices, so the renderer stays off until Build
		// completes.
		Clear();
		Build();
	}

	public void Clear(){
		vertices = new List<Vector3>();
		uv = new List<Vector2>();
		triangles = new List<int>();

		BuildMesh();
	}

	/// <summary>
	/// Moves the newest edge and its UVs to TargetObject's current pose. It needs at least four
	/// vertices.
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

	/// <summary>
	/// Appends one edge as two duplicated end points. From the second edge on, it adds a front quad
	/// from the first pairs and a reversed back quad from the second pairs, without normals.
	/// </summary>
	public void AddLine(){
		Vector3 center = TargetObject.position;
		Vector3 directionStrip = TargetObject.rotation * StripDirection;
		Vector3 build1 = center + directionStrip * (TrailerWidth/2);
		Vector3 build2 = center + directionStrip*(TrailerWidth / -2);
		int vertLen = vertices.Count;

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

		vertices.Add(build1);
		vertices.Add(build2);
		vertices.Add(build1);
		vertices.Add(build2);

		if (vertices.Count > 4){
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
		}
	}

	public void BuildMesh(){
		if (vertices.Count==0){
			GetComponent<Renderer>().enabled = false;
			return;
		}
		
		// A fresh mesh is made on every call, and vertices are assigned before triangles so every
		// index is already valid.
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		
		filter.sharedMesh = mesh;
		GetComponent<Renderer>().enabled = true;
		filter.sharedMesh.RecalculateBounds ();
		// Each point's two copies are used only by triangles of opposite winding, so each copy
		// gets the normal of its own side.
		filter.sharedMesh.RecalculateNormals ();
	}

	/// <summary>
	/// Replaces only positions, on filter.mesh, so the vertex count must match that mesh's current
	/// count.
	/// </summary>
	public void UpdateVertex(){
		filter.mesh.vertices = vertices.ToArray();
		filter.mesh.RecalculateBounds ();
	}

	void Build () {
		// The generated child replaces any TargetObject set earlier and stays parented here.
		// Player poses are therefore local to this object, while stepping measures world
		// positions.
		TargetObject = (new GameObject()).transform;
		TargetObject.parent = transform;
		player = new ManeuverPlayer(manovra, ManeuverPlayer.LerpQuality.ForOtherFlyObject);
		player.SeekAt(0);
		float time = 0;
		TargetObject.transform.localPosition =player.StateAtBegin().position;
		TargetObject.transform.localRotation = player.StateAtBegin().rotation;
		// Each sample is 0.15 after the previous one, and sampling stops once time reaches
		// TotalTime, so a pose exactly at TotalTime is never sampled.
		while (time<player.TotalTime){
			PilotState state = player.NextAt(time);
			TargetObject.transform.localPosition = state.position;
			TargetObject.transform.localRotation = state.rotation;

			float sqrSumm = (this.TargetObject.position - this.lastPosition).sqrMagnitude;
			if (sqrSumm >= this.sqrStepDistance || 
				Vector3.Angle (this.forwardPrev, this.TargetObject.forward) > this.angleLimit) {
				int vertLen = vertices.Count;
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
				
				// Trimming runs across the whole path, so only the last cutStripAfterSteps edges
				// of the maneuver remain. With the default of 10, the ribbon shows just the
				// closing stretch.
				if (vertices.Count > cutStripAfterSteps * 4){
					vertices.RemoveAt(0);
					vertices.RemoveAt(0);
					vertices.RemoveAt(0);
					vertices.RemoveAt(0);
					
					uv.RemoveAt(0);
					uv.RemoveAt(0);
					uv.RemoveAt(0);
					uv.RemoveAt(0);
					for (int i = 0; i < 12; i ++){
						triangles.RemoveAt(0);
					}

					for (int i = 0; i < triangles.Count; i ++){
						triangles[i] = triangles[i] - 4 ;
					}
				}
				
				lastPosition = TargetObject.position;
				this.forwardPrev = this.TargetObject.forward;
			}
			
			
			time+=0.15f;
		}
		
		BuildMesh();
	}
	
}
