/*
 * Slides the heading tape left 20 units per degree of heading, wrapped to 0..360.
 */
using UnityEngine;

public class GUI_HUD_Compass : MonoBehaviour
{

    void Update()
    {
        float rotation = Mathf.Repeat(StateManager.ActiveStateManager.AircraftEulerAngles.y, 360);
        transform.localPosition = new Vector3(-rotation * 20, 0, 0);
    }
}
