/*
 * After a one-second delay each time it is enabled, places the object once near the active
 * aircraft and turns off its CameraSmooth component. From then on, every frame it orbits the
 * aircraft about world up at 30 degrees per second, stays at least 5 units above the ground and
 * faces the aircraft.
 */
using UnityEngine;

public class RotateAR2 : MonoBehaviour
{
	bool started;
	float timeleft = 1.0f;

	void OnEnable()
	{
		timeleft = 1.0f;
		started = false;
	}

	void Update()
	{
		if(timeleft > 0.0f)
		{
			timeleft -= Time.deltaTime;
			return;
		}
		if( !started )
		{
			// A win places it 20 units ahead and 4 up, with no ground check.
			if(Master.GameState == eGameState.WIN)
			{
				transform.position = Level.ActiveLevel.ActiveAircraft.transform.position
					+ Level.ActiveLevel.ActiveAircraft.transform.forward*20
					+ Vector3.up*4;
			}
			else
			{
				Vector3 pos = Level.ActiveLevel.ActiveAircraft.transform.position
					+ Level.ActiveLevel.ActiveAircraft.transform.forward*30
					+ Vector3.up*30;
				float height = 0.0f;
				Ray ray = new Ray(new Vector3(pos.x, 0, pos.z), Vector3.up);
				RaycastHit hit;
				// The upward ray from y = 0 finds the first surface above that spot. With no hit,
				// the ground counts as height 0.
				if(Physics.Raycast(ray, out hit, 10000))
				{
					height = hit.point.y;
				}
				if(pos.y < height + 5)
					pos = new Vector3(pos.x, height + 5, pos.z);
				transform.position = pos;
			}
			transform.GetComponent<CameraSmooth>().enabled = false;
			started = true;
		}
		transform.RotateAround( Level.ActiveLevel.ActiveAircraft.transform.position, Vector3.up, 30*Time.deltaTime);
		float y = 0.0f;
		Ray ray2 = new Ray(new Vector3(transform.position.x, 0, transform.position.z), Vector3.up);
		RaycastHit hit2;
		if(Physics.Raycast(ray2, out hit2, 10000))
		{
			y = hit2.point.y;
		}
		if(transform.position.y < y + 5)
		{
			transform.position = new Vector3(transform.position.x, y + 5, transform.position.z);
		}
		transform.LookAt( Level.ActiveLevel.ActiveAircraft.transform.position );
	}
}
