using UnityEngine;

/// <summary>
/// Scripted traffic flying a path of waypoints in three dimensions: it turns towards NextTarget at
/// RotationSpeed (only about the vertical when SimplifyFollow), keeps TargetSpeed, and the path's
/// triggers hand it the next waypoint. TargetDistance is how near it aims before a waypoint.
/// </summary>
public class TrajectoryControllerAircraft : TrajectoryControllerSimple
{
	public bool SimplifyFollow;
	public float RotationSpeed = 1;
	public float TargetDistance = 200;

	protected override void FixedUpdate()
	{
		if (Master.GameState != eGameState.PLAYING || Master.Paused || NextTarget == null)
			return;
		Vector3 direction = NextTarget.position - transform.position;
		if (SimplifyFollow)
			direction.y = 0;
		if (direction.magnitude > 0.01f)
		{
			// Aims short of the waypoint by TargetDistance along the way there.
			Vector3 aim = direction.magnitude > TargetDistance ? direction - direction.normalized * TargetDistance : direction;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(aim), Time.deltaTime * RotationSpeed);
		}
		currentSpeed = Mathf.Lerp(currentSpeed, TargetSpeed, Time.deltaTime * SpeedFactor);
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
			body.velocity = transform.forward * currentSpeed;
		else
			transform.position += transform.forward * currentSpeed * Time.deltaTime;
	}
}
