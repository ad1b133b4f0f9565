/*
 * Drives an altimeter needle. A coroutine reads the active state manager's altitude every half
 * second and converts metres to feet. Update eases the shown value toward that reading and turns
 * it into a Z rotation of 36 degrees per 100 feet when mode100 is set, or per 1000 feet otherwise.
 */
using UnityEngine;
using System.Collections;

public class AnalogicAlt : MonoBehaviour {
    public bool mode100;

    float currentAltitude;
    float altitude;

    public bool RotationInverted;
    float rotationInversion;



    void Awake()
    {
        // The sign is fixed here, so changing RotationInverted after Awake has no effect.
        rotationInversion = RotationInverted ? -1 : 1;
    }

    void OnEnable()
    {
        StartCoroutine(updateValue());
    }

    IEnumerator updateValue()
    {

        while (true)
        {
            if (StateManager.ActiveStateManager != null)
            {
                altitude = StateManager.ActiveStateManager.Altitude / 0.3048f;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {

        currentAltitude = Mathf.Lerp(currentAltitude, altitude, Time.deltaTime * 2);

        // Example: at 2500 ft, mode100 gives 25 * 36 = 900 degrees, and the other mode gives 2.5 *
        // 36 = 90 degrees.
        if( mode100 )
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationInversion * ((currentAltitude / 100) * 36));
        else
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationInversion * ((currentAltitude / 1000) * 36));
    }
}
