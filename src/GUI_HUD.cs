/*
 * Rolls the HUD opposite to the aircraft's bank and slides the pitch ladder by the pitch in
 * degrees times factor.
 */
using UnityEngine;

public class GUI_HUD : MonoBehaviour {

    public Transform InternalScale;

    public float factor = 24;

    void Update()
    {
        transform.localEulerAngles = new Vector3(0, 0, -StateManager.ActiveStateManager.AircraftEulerAngles.z);
        float pitch = StateManager.ActiveStateManager.AircraftEulerAngles.x;
        // The wrap maps pitch into -180..180. Example: 350 becomes -10, which with factor 24 moves
        // the ladder -240.
        if (pitch < -180) pitch += 360;
        else if (pitch > 180) pitch -= 360;

        InternalScale.localPosition = new Vector3(0, pitch * factor, 0);
    }

}
