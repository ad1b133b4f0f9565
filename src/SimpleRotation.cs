/*
 * Rotates this object by angle degrees per real-time second, unaffected by Time.timeScale.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {

	private float lasttime =0f;
	public Vector3 angle = Vector3.back;
	
	// Update is called once per frame
	void Update () {
		float dt = 0f;

		// First frame rotates by zero.
		if (lasttime > 0f) {
			dt = Time.realtimeSinceStartup - lasttime;
		}
		lasttime = Time.realtimeSinceStartup;
		
		transform.Rotate(angle*dt);
	}
}
