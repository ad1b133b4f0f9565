/*
 * Shows a small inset camera that sits on the active aircraft and points at the current step's
 * target.
 */
using UnityEngine;

public class GUITargetCamera : MonoBehaviour {

	void Start () {
		// Height is scaled by the aspect ratio so the viewport is square in pixels; at 1920x1080
		// it is 0.15 wide and about 0.267 tall.
		this.GetComponent<Camera>().rect= new Rect(0.84f,0.7f,0.15f,0.15f*Screen.width/Screen.height);

	}
	
	void OnEnable()
	{
		this.GetComponent<Camera>().enabled=true;
	}
	void OnDisable()
	{
		this.GetComponent<Camera>().enabled=false;
	}

	void FixedUpdate () {

		if( Level.ActiveLevel.CurrentStep!=null && Level.ActiveLevel.CurrentStep.TargetGO!=null)
		{
			this.transform.position = Level.ActiveLevel.ActiveAircraft.transform.position;
			this.GetComponent<Camera>().transform.LookAt(Level.ActiveLevel.CurrentStep.TargetGO.transform.position);
		}
	}
}
