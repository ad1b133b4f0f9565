/*
 * Tilts the throttle lever back 40 degrees per unit of the eased Potenza input.
 */
using UnityEngine;

public class Cockpit_Power : MonoBehaviour {
	
	float currentRP;
	
	void Start () {
	
	}
	
	void Update () {
	
		float rp = InputManager.ActiveInputManager.Potenza;
		currentRP = Mathf.Lerp(currentRP, rp, Time.deltaTime *2 );
		if(transform.localEulerAngles.x !=  currentRP * -40){
			
			transform.localEulerAngles = new Vector3( -currentRP * 40 , 0 ,0);
		
		}
		
	}
}
