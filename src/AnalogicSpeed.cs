/*
 * Drives an airspeed needle. A coroutine reads the state manager's speed every half second and
 * converts metres per second to knots. Update eases toward that reading and maps it onto a
 * nonlinear dial.
 */
using UnityEngine;
using System.Collections;

public class AnalogicSpeed : MonoBehaviour {

    float currentSpeed;
    float speed;

    public bool RotationInverted;
    float rotationInversion;



    void Awake()
    {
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
                speed = StateManager.ActiveStateManager.Speed / 0.514444f;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {
        currentSpeed = Mathf.Lerp(currentSpeed, speed, Time.deltaTime * 2);

        // The dial is piecewise linear. Up to 20 kn it stays at 0. It reaches 90 degrees at 180 kn
        // (0.5625 per knot), 180 degrees at 500 kn (0.28125 per knot) and 315 degrees at 1400 kn
        // (0.15 per knot). Anything faster parks at -35. Example: 100 kn gives 0.5625 * 80 = 45
        // degrees.
        if (currentSpeed <= 20)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
        }
        else if (20 < currentSpeed && currentSpeed <= 180)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationInversion * (0.5625f * (currentSpeed - 20)));
        }
        else if (180 < currentSpeed && currentSpeed <= 500)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationInversion * (90 + 0.28125f * (currentSpeed - 180)));
        }
        else if (500 < currentSpeed && currentSpeed <= 1400)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationInversion * (180 + 0.15f * (currentSpeed - 500)));
        }
        else
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotationInversion * (-35));
        }
    } 
}
