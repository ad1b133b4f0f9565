using UnityEngine;

public class Doppler : MonoBehaviour
{
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Moves the object along world X at 100 units per second, independent of frame rate.
		transform.position	+=	Vector3.right * 100  * Time.deltaTime;
	}
}
