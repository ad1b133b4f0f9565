/*
 * Lets the active aircraft catch a carrier arresting wire when its hook trigger touches one.
 */
using UnityEngine;

public class Hook : MonoBehaviour {
    /// <summary>
    /// Aggancio asta arresto sulla portaerei
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other) {
        // Catching requires play state, an enabled hook, aircraft state INPONTE and Velocita below
        // 130.
        if (Master.GameState != eGameState.PLAYING) return;

        if (Level.ActiveLevel.ActiveAircraft.HookEnabled) {
            CarrierWire wire;
            if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.INPONTE) {
                if (Level.ActiveLevel.ActiveAircraft.Velocita < 130) {
                    wire = other.GetComponent<CarrierWire>();
                    if (wire != null) {

                        // Only the first wire touched is taken. The aircraft receives the wire's
                        // number and the wire is notified too.
                        if (Level.ActiveLevel.ActiveAircraft.Agganciato == false) {
                            Level.ActiveLevel.ActiveAircraft.AgganciatoCavo(wire.WireNumber);
                            wire.Agganciato();
                        }
                    }
                }
            }
        }
    }
}
