/*
 * Grows a bar from the reconnaissance step's remaining time.
 */
using UnityEngine;

public class GUITimeRec : MonoBehaviour {

	void OnEnable () {
		this.transform.localScale = new Vector3(0,0.015f,1);
	}
	
	void FixedUpdate () {
		float p=0; 
		// With 4 seconds left, p is 0.6 and the bar is 0.09 wide.
		p=(10-( (LevelStep_Recoinssance)Level.ActiveLevel.CurrentStep).RecoinssanceTimeLeft)/10;
		this.transform.localScale = new Vector3(p*0.15f,0.015f,1);
	}
}
