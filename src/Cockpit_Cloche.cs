/*
 * Tilts the control stick from the aircraft's pitch and roll inputs. Each rotation axis is pitch
 * times its vertical weight plus roll times its horizontal weight, eased toward that target every
 * frame.
 */
using UnityEngine;

public class Cockpit_Cloche : MonoBehaviour {
	
	public Vector3 horizontalMultiplier;
	public Vector3 verticalMultipler;
	
	
	void Update () {
	
		Aircraft aircraft = Level.ActiveLevel.ActiveAircraft;
		Vector3 rotation = new Vector3(aircraft.PitchInput * verticalMultipler.x + horizontalMultiplier.x*aircraft.RollInput,
			aircraft.PitchInput * verticalMultipler.y + horizontalMultiplier.y*aircraft.RollInput,
			aircraft.PitchInput * verticalMultipler.z + horizontalMultiplier.z*aircraft.RollInput);
		
		// LerpAngle takes the short way across the 0/360 wrap, so a target of -5 degrees does not
		// swing the stick through 355.
		transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, rotation.x, Time.deltaTime *2 ) ,
			Mathf.LerpAngle(transform.localEulerAngles.y, rotation.y, Time.deltaTime *2 ) ,
			Mathf.LerpAngle(transform.localEulerAngles.z, rotation.z, Time.deltaTime *2 ) );
		
	}
}
