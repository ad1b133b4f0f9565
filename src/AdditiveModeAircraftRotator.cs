/*
 * Rotates the aircraft projection about its own vertical axis by each received angle, in degrees.
 */
using UnityEngine;

public class AdditiveModeAircraftRotator : MonoBehaviour {
    public GameObject AircraftProjection;

    public void OnRotate(float angleResult)
    {
        AircraftProjection.transform.Rotate(0,angleResult,0);
    }
}
