/*
 * Animates a target marker: scrolls the texture offsets of its first child's two materials and
 * scales the marker with its distance from the active aircraft.
 */
using UnityEngine;

public class TargetAnimation : MonoBehaviour {

	Transform drawing;
	
	public float rotateVelocity = 0.4f;
	public float scaleVelocity = 0.2f;
	public float scaleAmount = 0.1f;

	public Vector3 ScaleBase = new Vector3(3, 0, 3);
	public Vector3 ScaleIncrease = new Vector3(17, 50, 17);

	public float stopZoomDistance = 200;
	public float maxDistance = 6000;

	void Awake() {
		// The child at index 0 must exist before Update runs.
		drawing = transform.GetChild(0);
	}

	void Update () {
		drawing.GetComponent<Renderer>().material.mainTextureOffset = drawing.GetComponent<Renderer>().material.mainTextureOffset + new Vector2(rotateVelocity*Time.deltaTime, 0);
		// The vertical texture scale wobbles with the cosine of time by scaleAmount.
		drawing.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1-drawing.GetComponent<Renderer>().material.mainTextureOffset.y + Mathf.Cos(Time.time*scaleVelocity) * scaleAmount);

		drawing.GetComponent<Renderer>().materials[1].mainTextureOffset = drawing.GetComponent<Renderer>().materials[1].mainTextureOffset - new Vector2(-rotateVelocity*Time.deltaTime, 5*rotateVelocity*Time.deltaTime);

		float d = Vector3.Distance(transform.position, Level.ActiveLevel.ActiveAircraft.transform.position);

		// Distance beyond stopZoomDistance over maxDistance, clamped to 0.001..1; d = 3200 gives
		// 0.5, so the scale becomes (3,0,3) + (8.5,25,8.5) = (11.5,25,11.5).
		float p = Mathf.Clamp((d - stopZoomDistance) / (maxDistance), 0.001f, 1f);

		transform.localScale = ScaleBase + ScaleIncrease * p;
	}
}
