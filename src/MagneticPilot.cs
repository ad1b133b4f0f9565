/*
 * Pulls the active aircraft toward this object's position and rotation on each physics step while
 * the ScriptPilot on the same object is enabled. It also copies that pilot's roll, pitch and yaw
 * inputs onto the aircraft and steers the shared throttle value toward the pilot's throttle. Start
 * chooses the pull strength from the control mode, and FixedUpdate applies the pull, adjusts the
 * throttle and updates a closeness score that Quality exposes.
 */
using UnityEngine;

public class MagneticPilot : MonoBehaviour
{
    private GUI_ThrottleSlider_NGUI throttleSlider;
    private ScriptPilot scriptPilot;
    private Vector3 positionTo;
    private Quaternion rotationTo;

    private float lastDistance;
    private float lastDelta;

    /// <summary>
    /// Outside the PLAYING state this reports 1 whatever the last computed score was.
    /// </summary>
    public float Quality
    {
        get
        {
            if (Master.GameState == eGameState.PLAYING)
            {
                return quality;
            }
            else
            {
                return 1f;
            }
        }
    }
    public float QualityDistanceLimit = 30f;
    public float QualityAngleLimit = 20f;

    public float moveMaxDelta = 20f;
    public float rotateMaxDelta = 10f;

    public float autoforce0 = 0.1f;
    public float moveFactor0 = 1f;
    public float rotateFactor0 = 1f;
    public float autoforce1 = 0.05f;
    public float moveFactor1 = 0.5f;
    public float rotateFactor1 = 0.5f;
    private float autoforce = 0.1f;
    private float moveFactor = 1f;
    private float rotateFactor = 1f;

    /// <summary>
    /// Stays between 0 and 1 because the formula in FixedUpdate subtracts a clamped value from 1.
    /// </summary>
    private float quality = 1f;

    // Use this for initialization
    void Awake()
    {
        scriptPilot = GetComponent<ScriptPilot>();
    }

    private void Start()
    {
        throttleSlider = Level.ActiveLevel.SingleControls["Throttle"].GetComponent<GUI_ThrottleSlider_NGUI>();
        throttleSlider.AutoLocked = true;

        // Mode 0 uses the stronger tuning set and mode 1 the weaker one. Mode 2 sets autoforce to
        // 0, which turns off the pull in FixedUpdate. Any other mode keeps the defaults of 0.1, 1
        // and 1.
        switch (StateManager.ActiveStateManager.ControlMode)
        {
            case 0:
                autoforce = autoforce0;
                moveFactor = moveFactor0;
                rotateFactor = rotateFactor0;
                break;
            case 1:
                autoforce = autoforce1;
                moveFactor = moveFactor1;
                rotateFactor = rotateFactor1;
                break;
            case 2:
                autoforce = 0f;
                break;
        }
    }

    protected void FixedUpdate()
    {
        if (scriptPilot.enabled)
        {
            Aircraft active = Level.ActiveLevel.ActiveAircraft;


            float distance = Vector3.Distance(active.transform.position, transform.position);
            float angle = Mathf.Abs(Quaternion.Angle(active.transform.rotation, transform.rotation));
            // Change in distance since the previous step, so a negative value means the aircraft
            // is closing in.
            float delta = distance - lastDistance;

            // Past 300 units or 90 degrees this component disables itself, but the rest of the
            // current step still runs.
            if (distance > 300f || angle > 90f)
            {
                enabled = false;
            }

            if (autoforce > 0f)
            {
                // Speed grows with the gap but is capped. At distance 10 with moveFactor 1 the
                // aircraft moves 10 units per second, while at distance 50 the speed is capped at
                // moveMaxDelta, 20. Rotation works the same way in degrees.
                active.transform.position = Vector3.MoveTowards(active.transform.position, transform.position, Time.deltaTime * Mathf.Min(distance * moveFactor, moveMaxDelta));
                active.transform.rotation = Quaternion.RotateTowards(active.transform.rotation, transform.rotation, Time.deltaTime * Mathf.Min(angle * rotateFactor, rotateMaxDelta));

                active.RollInputRef = scriptPilot.RollInput;
                active.PitchInputRef = scriptPilot.PitchInput;
                active.YawInputRef = scriptPilot.YawInput;
                active.AutoForce = autoforce;
            }


            if (throttleSlider.AutoLocked)
            {

                Vector3 target = transform.position - active.transform.position;

                Debug.Log(delta / Time.deltaTime);
                // Within 30 units the throttle follows the pilot's throttle quickly, at a rate of
                // 20.
                if (distance < 30f)
                {
                    InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput, Time.deltaTime * 20f);
                }
                else if (Vector3.Angle(target, active.transform.forward) < 70f)
                {
                    //facing
                    if (delta < -5f * Time.deltaTime)
                    {
                        // When facing the target and closing faster than 5 units per second, the
                        // throttle aims 0.2 below the pilot's value. Otherwise it aims 0.2 above.
                        InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput - 0.2f, Time.deltaTime * 2f);
                    }
                    else
                    {
                        InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput + 0.2f, Time.deltaTime * 2f);
                    }
                }
                else
                {
                    //not facing
                    if (delta > 5f * Time.deltaTime)
                    {
                        // When not facing the target and the gap widens faster than 5 units per
                        // second, the throttle aims 0.2 below the pilot's value. Otherwise it aims
                        // 0.2 above.
                        InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput - 0.2f, Time.deltaTime * 2f);
                    }
                    else
                    {
                        InputManager.ActiveInputManager.Potenza = Mathf.Lerp(InputManager.ActiveInputManager.Potenza, scriptPilot.ThrottleInput + 0.2f, Time.deltaTime * 2f);
                    }
                }

                // Updates the slider so it shows the new Potenza value.
                throttleSlider.setByCurrentState();
            }

            // Distance and angle are each divided by their limit and then averaged. For example,
            // distance 15 and angle 10 give (0.5 + 0.5) / 2 = 0.5, so quality is 0.5. It drops to
            // 0 once the average reaches 1.
            quality = 1f - Mathf.Clamp01((distance / QualityDistanceLimit + angle / QualityAngleLimit) / 2f);

            // Stored so the next step can compute delta.
            lastDistance = distance;
            lastDelta = delta;
        }
    }
}
