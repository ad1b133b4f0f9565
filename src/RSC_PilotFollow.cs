/*
 * Keeps this aircraft at a set offset from another ScriptPilot. Start reads options from the
 * command text. Each Update while playing turns the offset error into speed or throttle, air
 * brake, pitch and yaw inputs, copies gear and smoke state, and eases rotation and position toward
 * the leader. RSC_position holds the offset in the target's local frame, and deltaPosition is that
 * goal as seen from this aircraft, which the description also shows.
 */
using UnityEngine;

public class RSC_PilotFollow : RSequencerCommand {

	private ScriptPilot scriptPilot;

	private Vector3 deltaPosition;

	private float moveLerp = 1.0f;
	private float rotLerp = 2.0f;
	private float speedLerp = 20.0f;
	private bool copysmoke = true;
	private bool copygear = true;
	private float yawclamp = 0f;

	private ScriptPilot targetScriptPilot;

	public override void Start() {
		scriptPilot = GetComponent<ScriptPilot>();
		targetScriptPilot = RSC_target.GetComponent<ScriptPilot>();
		string[] parts = commandVerb.Split(new string [] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < parts.Length; i++) {
			string p = parts [i];

			// current keeps the present gap as the offset, turned into the target's local frame so
			// it rotates with the leader.
			if (p.Equals ("current")) {
				RSC_position = RSC_target.transform.InverseTransformPoint (transform.position);
			}
			if (isParamName (p, "movelerp")) {
				moveLerp = getParameterFloat (p);
			}
			if (isParamName (p, "rotlerp")) {
				rotLerp = getParameterFloat (p);
			}
			if (isParamName (p, "speedlerp")) {
				speedLerp = getParameterFloat (p);
			}
			if (isParamName (p, "copysmoke")) {
				// A value of 0 turns copying off; any other number leaves it on.
				copysmoke = (getParameterFloat (p) != 0);
			}
			if (isParamName (p, "copygear")) {
				copygear = (getParameterFloat (p) != 0);
			}
			if (isParamName (p, "yawclamp")) {
				yawclamp = getParameterFloat (p);
			}
		}
		base.Start ();
	}

	public override void Update () {
		// https://answers.unity.com/questions/705422/how-to-make-transform-follow-another.html#answer-705475
		if (isPlaying) {
			Vector3 goal = RSC_target.transform.TransformPoint (RSC_position);
			deltaPosition = transform.InverseTransformPoint (RSC_target.transform.TransformPoint (RSC_position));
			if (copygear) {
				// Gear is commanded only on a mismatch, so GearUp or GearDown is not called again
				// each frame.
				if (targetScriptPilot.LandingGearState != scriptPilot.LandingGearState) {
					if (targetScriptPilot.LandingGearState == eGearState.DOWN) {
						scriptPilot.GearDown ();
					} else {
						scriptPilot.GearUp ();
					}
				}
			}
			if (copysmoke) {
				if (scriptPilot.smoking != targetScriptPilot.smoking) {
					scriptPilot.smoking = targetScriptPilot.smoking;
					if (scriptPilot.smoking) {
						scriptPilot.m_Smoke.Play ();
						foreach (ParticleSystem o in scriptPilot.other_Smoke) {
							o.Play ();
						}
					} else {
						scriptPilot.m_Smoke.Stop ();
						foreach (ParticleSystem o in scriptPilot.other_Smoke) {
							o.Stop ();
						}
					}
				}
			}

			// Forward distance to the goal becomes a boost: a goal 40 units ahead with speedlerp
			// 20 adds 2, and a goal behind gives a negative boost.
			float boost = deltaPosition.z / speedLerp;
			// A positive leader TargetSpeed is matched directly; otherwise the leader's throttle
			// plus boost is clamped to 0..1.
			if (targetScriptPilot.TargetSpeed > 0) {
				scriptPilot.TargetSpeed = targetScriptPilot.TargetSpeed + boost;
			} else {
				scriptPilot.ThrottleInput = Mathf.Clamp01(targetScriptPilot.ThrottleInput + boost);
			}

			if (scriptPilot.ThrottleInput == 0 && boost < 0) {
				// Being 40 units past the goal with speedlerp 20 gives boost -2 and brakes of 0.1.
				scriptPilot.AirBrakes = Mathf.Clamp01 (-boost / speedLerp);
			} 

			// Lateral error adds to the leader's yaw; a yawclamp of 0 leaves it unbounded.
			float yaw = targetScriptPilot.YawInput + deltaPosition.x / RSC_lerp;
			if (yawclamp > 0.0f && Mathf.Abs(yaw) > yawclamp) {
				yaw = Mathf.Clamp (yaw, -yawclamp, yawclamp);
			}
			
			// Vertical error is capped at ±0.6 before it is taken from the leader's pitch.
			scriptPilot.PitchInput = targetScriptPilot.PitchInput - Mathf.Clamp(deltaPosition.y / RSC_lerp, -0.6f, 0.6f);
			scriptPilot.RollInput  = targetScriptPilot.RollInput;
			scriptPilot.YawInput   = yaw;

			// Factors scale with frame time, so moveLerp 1 at 60 frames per second closes about
			// 1/60 of the gap each frame.
			transform.rotation = Quaternion.Lerp (transform.rotation, targetScriptPilot.transform.rotation, Time.deltaTime * rotLerp);
			transform.position = Vector3.Lerp(transform.position, goal, Time.deltaTime * moveLerp);
		}
		base.Update ();
	}

	public override string GetCommandDescription() {
		return string.Format ("Follow distance:{0} current:{1:0.00} \nposition:{2}\nTime:{3:0.00}", RSC_value, deltaPosition, RSC_position, (Time.time - startTime - RSC_for));
	}

}
