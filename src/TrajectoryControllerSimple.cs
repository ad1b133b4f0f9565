/*
 * Moves a Rigidbody around a closed loop of waypoints taken from the children of Trajectory. Start
 * places and aims the body once, and each physics step while playing turns its yaw toward
 * NextTarget and eases its speed toward TargetSpeed. Start picks the first NextTarget; triggers
 * that assign the field pick the later ones.
 */
using UnityEngine;

public class TrajectoryControllerSimple : MonoBehaviour {

	public Transform Trajectory;
	public int StartFromPoint;
	[HideInInspector]
	public Transform NextTarget;
	public float TargetSpeed = 15f;
	public float SpeedFactor = 0.1f;
	public bool RandomStart = true;
	protected float currentSpeed;
	protected bool setted;

	private Rigidbody rigb;
	
	// Use this for initialization
	public virtual void Start () {
		if(!setted)
		{
			currentSpeed = TargetSpeed;
			int current;
			int count = Trajectory.transform.childCount;
			
			if(RandomStart)
			{
				// Integer Random.Range excludes its upper bound, so with 5 children current is 0
				// to 3; next wraps to 0 only when current is the last child.
				current = Random.Range(0, count - 1);
			}
			else
			{
				current = StartFromPoint;
			}
			
			int next = current + 1;
			if(next == count)
				next = 0;
			
			Vector3 firstPoint = Trajectory.transform.GetChild(current).position;
			Vector3 secondPoint = Trajectory.transform.GetChild(next).position;
			
			if(RandomStart)
			{
				transform.position = (firstPoint + secondPoint) / 2;
			}
			else
			{
				transform.position = firstPoint;
			}
			
			transform.LookAt(secondPoint);
			
			NextTarget = Trajectory.transform.GetChild(next);
			
			rigb = GetComponent<Rigidbody>();
			rigb.velocity = transform.forward * currentSpeed;
			
			setted = true;
		}
	}
	
	protected virtual void FixedUpdate () 
	{
		if(Master.GameState == eGameState.PLAYING && !Master.Paused)
		{
			Vector3 dir = NextTarget.position - transform.position;
			Quaternion t = Quaternion.LookRotation(dir);
			// The body turns only while its yaw differs from the target by more than 1 degree;
			// only yaw is kept from the slerp, so pitch and roll stay zero.
			if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, t.eulerAngles.y)) > 1f)
			{
				t = Quaternion.Slerp(transform.rotation, t, Time.deltaTime / 20f);
				transform.eulerAngles = new Vector3(0, t.eulerAngles.y, 0);
			}
			
			currentSpeed = Mathf.Lerp(currentSpeed, TargetSpeed, Time.deltaTime * SpeedFactor);
			rigb.velocity = transform.forward * currentSpeed;
		}
	}
}
