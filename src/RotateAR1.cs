using UnityEngine;

/// <summary>
/// The aircraft turntable in the menu: turns slowly about its vertical axis, and a drag turns it
/// by hand.
/// </summary>
public class RotateAR1 : MonoBehaviour
{
	// Degrees a second.
	public float speed = 10f;
	public float dragFactor = 0.5f;

	public void Reset()
	{
		transform.localRotation = Quaternion.identity;
	}

	void OnDrag(Vector2 delta)
	{
		transform.Rotate(0, -delta.x * dragFactor, 0, Space.Self);
	}

	void Update()
	{
		transform.Rotate(0, speed * Time.deltaTime, 0, Space.Self);
	}
}
