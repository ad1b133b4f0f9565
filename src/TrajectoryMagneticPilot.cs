/*
 * Replays a loaded trajectory as a moving guide and pulls the active aircraft toward it on each
 * physics step. It scores how closely the aircraft follows in the shared quality fields and feeds
 * the recorded throttle into the input manager. Load must run first, because it sets started.
 */
using UnityEngine;

public class TrajectoryMagneticPilot : Trajectory
{
    private float replayTime;
    private bool started;
    public float StartFrom;
    /// <summary>
    /// Seconds between consecutive recorded samples.
    /// </summary>
    private float frameSpan =0.44f;
    public float force=0.1f;
    public float OffsetDown;
    public override void Load(string ID,Vector3 Offset)
    {
        base.Load(ID,Offset);
        transform.position =Positions[0];
        transform.rotation =Quaternions[0];
        replayTime =StartFrom;
        started =true;
    }
    protected  void FixedUpdate()
    {
        if (started&&!Master.Replay)
        {
            replayTime+=Time.deltaTime;
            // For example, replayTime 1.0 gives index 2 and a blend of (1.0 − 0.88)/0.44 ≈ 0.27
            // between samples 2 and 3. The last pair of samples is never blended.
            int index =Mathf.FloorToInt(replayTime/frameSpan);
            if (index<Positions.Count-2)
            {
                transform.position=Vector3.Lerp(Positions[index],Positions[index+1],(replayTime-frameSpan*index)/frameSpan);
                transform.rotation=Quaternion.Lerp(Quaternions[index],Quaternions[index+1],(replayTime-frameSpan*index)/frameSpan);
                transform.position+=transform.up*-OffsetDown;
                // The aircraft closes only a Time.deltaTime × force fraction of the gap per step.
                Level.ActiveLevel.ActiveAircraft.transform.position=Vector3.Lerp(Level.ActiveLevel.ActiveAircraft.transform.position,transform.position,Time.deltaTime*force);
                Level.ActiveLevel.ActiveAircraft.transform.rotation=Quaternion.Lerp(Level.ActiveLevel.ActiveAircraft.transform.rotation,transform.rotation,Time.deltaTime*force);
                qualityDistance=(Level.ActiveLevel.ActiveAircraft.transform.position-transform.position).magnitude;
                qualityRotation =Mathf.Abs(Mathf.DeltaAngle(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.x,transform.eulerAngles.x))
                    +Mathf.Abs(Mathf.DeltaAngle(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y,transform.eulerAngles.y))
                    +Mathf.Abs(Mathf.DeltaAngle(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.z,transform.eulerAngles.z));
                // Here 50 m of distance or 45° of summed axis error each count as 1. For example,
                // 25 m and 22.5° give (0.5 + 0.5)/2, so Quality is 0.5; the clamp keeps it between
                // 0 and 1.
                Quality=1-Mathf.Clamp01((qualityDistance/50+qualityRotation/45)/2);
            }
            if (index+1<Throttles.Count)
            {
                InputManager.ActiveInputManager.Potenza=Throttles[index+1];
                Level.ActiveLevel.SingleControls["Throttle"].GetComponent<GUI_ThrottleSlider_NGUI>().
                setByCurrentState();
            }
        }

    }
}
