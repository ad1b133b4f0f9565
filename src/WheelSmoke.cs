/*
 * Emits a short puff of wheel smoke when the active aircraft touches down after being in flight.
 * The emission countdown runs every frame, before the state check, so a puff still ends on time
 * outside play.
 */
using UnityEngine;

public class WheelSmoke : MonoBehaviour {
    WheelCollider wheelCollider = null;
    ParticleEmitter smokeParticleEmitter = null;
    /// <summary>
    /// Seconds of emission left; each touchdown sets it to 0.5.
    /// </summary>
    float timeLeft = 0;

    bool armed = false;

    void Awake() {
        smokeParticleEmitter = transform.GetComponentInChildren<ParticleEmitter>();

        wheelCollider = transform.GetComponent<WheelCollider>();
    }

    void Update() {
        if (smokeParticleEmitter.emit) {
            // Emission stops on the first frame the countdown is at or below zero.
            if (timeLeft <= 0) {
                smokeParticleEmitter.emit = false;
            } else {
                timeLeft -= Time.deltaTime;
            }
        }

        // Arming and touchdown detection run only while playing or in replay.
        if (Master.GameState != eGameState.PLAYING && !Master.Replay) return;

        if (!armed) {
            // Arms only once the aircraft is in flight, so each touchdown gives a single puff.
            if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.INVOLO) {
                armed = true;
            }
        } else {
            if (armed) {
                if (Master.Replay) {
                    if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ATERRA) {
                        timeLeft = 0.5f;
                        smokeParticleEmitter.emit = true;
                        armed = false;
                        // In replay the wheel collider is also switched off at touchdown.
                        wheelCollider.enabled = false;
                    }
                } else {
                    if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ATERRA) {
                        timeLeft = 0.5f;
                        smokeParticleEmitter.emit = true;
                        armed = false;
                    }
                }
            }
        }
    }
}
