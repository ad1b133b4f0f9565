/*
 * Scrolls the speed tape down 100 units per 100 knots, eased over time.
 */
using UnityEngine;

public class GUI_CurrentSpeed_Levels : MonoBehaviour {

	float value;
	
	void Update () {
		value = Mathf.Lerp(value, StateManager.ActiveStateManager.Speed / 0.514444f / 100, Time.deltaTime / 0.5f);
		transform.localPosition = new Vector3(0, -value * 100);
	}
}
