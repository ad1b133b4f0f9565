/*
 * Each time this object is enabled, it reparents Target under itself, zeroes Target's local
 * position and rotation, and remembers the previous parent.
 */
using UnityEngine;

public class CaptureGameObject : MonoBehaviour {

	public GameObject Target;
	private Transform originalParent;

	// Use this for initialization
	void OnEnable () {
		this.originalParent = this.Target.transform.parent;
		
		this.Target.transform.parent = this.transform;
		
		this.Target.transform.localPosition = Vector2.zero;
		this.Target.transform.localEulerAngles = Vector2.zero;
	}
	
}
