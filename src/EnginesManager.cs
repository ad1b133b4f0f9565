/*
 * Gathers every Engine among its children in Awake and combines them. It reports averaged power
 * and a balance-weighted sum, and reads or sets the requested power of all engines at once.
 */
using UnityEngine;

public class EnginesManager : MonoBehaviour {
    Engine[] engines;
    public struct EnginePowerResult {
        public float powerFactor; //0 to 1
        public float powerBalance; //-1 to 1
    }

    public EnginePowerResult getPowerFactor() {
        EnginePowerResult result;
        result.powerFactor = 0f;
        result.powerBalance = 0f;

        // Without fuel both values stay 0, whatever the engines request.
        if (Level.ActiveLevel.ActiveAircraft.FuelLeft > 0) {
            foreach (Engine engine in engines) {
                float powerResult = engine.getResultPower();
                // The balance is a sum that is not averaged. With balance factors -1 and 1 and
                // powers 1 and 0.3, powerBalance is -0.7 and powerFactor is 1.3/2 = 0.65.
                result.powerBalance += engine.balanceFactor * powerResult;
                result.powerFactor += powerResult;
            }
            result.powerFactor /= engines.Length;
        }

        return result;
    }

    public float getAveragePowerRequested() {
        float y = 0f;
        foreach (Engine Engine in engines) {
            y += Engine.requestPower;
        }
        y /= engines.Length;
        return y;
    }

    public void setAveragePowerRequested(float requestPower) {
        foreach (Engine Engine in engines) {
            Engine.requestPower = requestPower;
        }
    }

    /// <summary>
    /// Indexes engines in the order GetComponentsInChildren returned them.
    /// </summary>
    public Engine this[int key] {
        get{ 
            return engines[key];
        }
    }

    void Awake() {
        engines = GetComponentsInChildren<Engine>();
    }
}
