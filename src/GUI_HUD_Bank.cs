/*
 * Rotates the bank marker opposite to the bank, mapped to -180..180, and clamps it to plus or
 * minus 45 degrees.
 */
using UnityEngine;

public class GUI_HUD_Bank : MonoBehaviour {
	
	void Update () {
	
		float bank = StateManager.ActiveStateManager.AircraftEulerAngles.z;
        if (bank > 180) bank -= 360;
		
		transform.localEulerAngles = new Vector3(0, 0, Mathf.Clamp(-bank, -45, 45));
		
	}
	
}
