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
			if(Destroyed != null)
				Destroyed();
		}

		Delay -= Time.deltaTime;
	}
}
