/*
 * Simulates one engine as a state that indexes parallel multiplier arrays. Outside code sets
 * requestPower and calls FireEngine or BrokeEngine; the getters then report power, pressure and
 * temperature from that state. Each frame Update eases the temperature and rotation toward
 * state-dependent targets and spins the fan.
 */
using UnityEngine;

public class Engine : MonoBehaviour {

    const float maxPSI = 0.6f;
    const float normalTemp = 120f;
    const float limitTemp = 300f;

    [HideInInspector]
    public enum EngineState { Off, Starting, Started, Inefficient, Broken, Fired }

    /// <summary>
    /// Each array has one entry per EngineState and is read with (int)state, so the order must
    /// match the enum: Off, Starting, Started, Inefficient, Broken, Fired.
    /// </summary>
    float[] EngineStateMultiplier = { 0f, 0f, 1f, 1f, 0f, 0f };
    float[] EngineMinRotationMultiplier = { 0f, 0.2f, 1f, 1f, 0f, 0f };
    float[] EngineTempMultiplier = { 0f, 1f, 1f, 4f, 0f, 7f };
    float[] EngineTempVelocity = { 0.1f, 0.2f, 1f, 0.1f, 0.1f, 1f };
    EngineState state = EngineState.Started;

    [HideInInspector]
    public float efficency = 1f;
    public Transform fan;
    public Vector3 axis = Vector3.forward;

    public float maxRPM = 5000f;
    public float minRPM = 1500f;

    public float balanceFactor = 0f;

    public float currentTemp = 0f;

    GameObject FireEffect = null;
    GameObject SmokeEffect = null;

    [HideInInspector]
    public float requestPower = 0f;

    float currentRotation = 0f;

    void Awake() {
        // Expects child objects named Engine_Fire and Engine_Smoke.
        FireEffect = transform.FindChild("Engine_Fire").gameObject;
        SmokeEffect = transform.FindChild("Engine_Smoke").gameObject;
    }

    /// <summary>
    /// Toggles the fire effect. The state becomes Fired while it is on and Started when it goes
    /// off, but efficiency is set to 0 either way.
    /// </summary>
    public void FireEngine() {
        FireEffect.SetActive(!FireEffect.activeSelf);
        state = FireEffect.activeSelf ? EngineState.Fired : EngineState.Started;
        efficency = 0f;
    }

    public void BrokeEngine() {
        SmokeEffect.SetActive(!SmokeEffect.activeSelf);
        // An active fire keeps the state at Fired. Otherwise the smoke toggle sets Inefficient
        // with efficiency 0.3, or restores efficiency to 1 when the smoke is turned off.
        state = FireEffect.activeSelf ? EngineState.Fired : EngineState.Inefficient;
        efficency = SmokeEffect.activeSelf ? 0.3f : 1f;
    }

    public float getResultPower() {
        return requestPower * efficency * EngineStateMultiplier[(int)state];
    }

    public float getCurrenOil() {
        return efficency;
    }

    public float getCurrentPSI() {
        // Blends rotation-driven pressure with a share that rises as efficiency falls. At 2500 of
        // 5000 RPM and efficiency 1 in Started, the result is 0.5*0.6 + 0.4*0 = 0.3.
        return (Mathf.Clamp01(currentRotation / maxRPM) * maxPSI + (1 - maxPSI) * (1-efficency))* EngineStateMultiplier[(int)state];
    }

    public float getCurrentTempFactor() {
        // Scales against the Fired-state target of 120*7 = 840, so the factor reaches 1 only at
        // fire temperature.
        return (currentTemp/(normalTemp*EngineTempMultiplier[(int)EngineState.Fired]));
    }

    public float getTempScale() {
        return (normalTemp * EngineTempMultiplier[(int)EngineState.Fired]);
    }

    // Use this for initialization
    void Start() {
        currentRotation = minRPM;
    }

    void Update() {
        if (!fan) return;

        //temperature
        float tempTarget = (normalTemp*EngineTempMultiplier[(int)state]);

        // The approach rate blends the state's temperature multiplier toward 1 as efficiency
        // rises.
        currentTemp = Mathf.Lerp(currentTemp, tempTarget, Time.deltaTime * Mathf.Lerp(EngineTempMultiplier[(int)state], 1f, efficency));

        // Target RPM for Started with requestPower 0.5 is 0.5*5000 + 1500 = 4000.
        currentRotation = Mathf.Lerp(currentRotation, requestPower * EngineStateMultiplier[(int)state] * maxRPM + minRPM * EngineMinRotationMultiplier[(int)state], Time.deltaTime);

        fan.Rotate(axis * Time.deltaTime * currentRotation * 60f);
    }
}
