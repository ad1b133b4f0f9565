/*
 * Scrolls the altitude tape down 50 units per 2000 feet, eased over time.
 */
using UnityEngine;

public class GUI_CurrentAltidute_Levels : MonoBehaviour
{
    float value;

    void Update()
    {
        value = Mathf.Lerp(value, StateManager.ActiveStateManager.Altitude / 0.3048f / 2000, Time.deltaTime / 0.5f);
        transform.localPosition = new Vector3(0, -value * 50);
    }
}
