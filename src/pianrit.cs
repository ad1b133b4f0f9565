/*
 * Follows the object S1 and destroys itself once S1 is gone. It detaches from its parent at Start
 * so it moves in world space. During replay it skips following and instead drives its Gregario
 * children with real elapsed time between replay frames.
 */
using UnityEngine;

public class pianrit : ReplayObject {
    public GameObject S1;

    public float speed = 4f;
    Gregario[] gregari;

    /// <summary>
    /// The base replay setup runs only when a level is active.
    /// </summary>
    protected override void Start() {
        if (Level.ActiveLevel != null) {
            base.Start();
        }
        transform.parent = null;
    }

    void FixedUpdate() {
        if (S1 == null) {
            Destroy(gameObject);
            return;
        }
        if (!Master.Replay) {
            transform.position = S1.transform.position;

            // Eases rotation: at a 0.02 second step and speed 4, it covers 8 percent of the
            // remaining angle.
            transform.rotation = Quaternion.Lerp(transform.rotation, S1.transform.rotation, Time.deltaTime * speed);
        }
    }

    float lastTime;

    public override void InitReplay(ObjectFrame Frame) {
        base.InitReplay(Frame);
        lastTime = Time.realtimeSinceStartup;
        // Collects the Gregario children here, so SetReplayFrame must come after InitReplay.
        gregari = GetComponentsInChildren<Gregario>();
    }

    public override void SetReplayFrame(ObjectFrame Frame) {
        base.SetReplayFrame(Frame);
        // Uses real time since the last frame, so a paused or scaled game clock does not affect
        // the children's updates.
        float deltatime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        foreach (var item in gregari) {
            item.UpdateReplay(deltatime);
        }
    }
}
