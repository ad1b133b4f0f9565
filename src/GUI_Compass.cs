/*
 * Turns the compass about Z to the aircraft's heading (Euler Y), with X and Y held at 1.
 */
using UnityEngine;

public class GUI_Compass : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {

        transform.localEulerAngles = new Vector3(1, 1, StateManager.ActiveStateManager.AircraftEulerAngles.y);
	
	}
}
