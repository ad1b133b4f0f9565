/*
 * Spins the object each frame by Speed degrees per second on its local axes.
 */
using UnityEngine;

public class RotateAR3 : MonoBehaviour

{

	public Vector3 Speed;


	void Update()
	{
		transform.localEulerAngles = transform.localEulerAngles + Speed*Time.deltaTime;
	}
}
