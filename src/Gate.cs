/*
 * Completes the current gate step of the active level when an aircraft's fuselage collider enters
 * this trigger. It does so only while playing and unpaused, and only if this object is the step's
 * target.
 */
using UnityEngine;

public class Gate : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if ((Master.GameState == eGameState.PLAYING) && (!Master.Paused)) {
            if (other.name == "FuseCollider") {
                // The collider must sit directly under an object that carries an Aircraft.
                if ((other.gameObject.transform.parent != null) && (other.gameObject.transform.parent.GetComponent<Aircraft>() != null)) {
                    LevelStep_Gate gate = Level.ActiveLevel.CurrentStep as LevelStep_Gate;
                    if (gate != null) {
                        if (gameObject == gate.TargetGO) {
                            gate.Pass();
                        }
                    }
                }
            }
        }
    }
}
