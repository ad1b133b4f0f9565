/*
 * Moves the object forward along its own z axis at Speed units per second, only while playing and
 * not paused.
 */
using UnityEngine;

public class E767 : ReplayObject {
	public float Speed = 150f;

    void FixedUpdate() {
        if ((Master.GameState == eGameState.PLAYING) && (!Master.Paused)) {
            transform.Translate(new Vector3(0f, 0f, Speed * Time.deltaTime), Space.Self);
        }
    }
}
