using UnityEngine;

public class TimeDestroyer : MonoBehaviour {

	public float Delay;

	[HideInInspector]
	public OnDestroyed Destroyed;

	void FixedUpdate () 
	{
		// Checked before decrementing, so a Delay of zero or less destroys on the first physics
		// step.
		if(Delay <= 0)
		{ 
			Destroy(gameObject);
			// Destroy waits for the frame's end, so later physics steps of this frame must not
			// call back again.
			enabled = false;
			if(Destroyed != null)
				Destroyed();
		}

		Delay -= Time.deltaTime;
	}
}
