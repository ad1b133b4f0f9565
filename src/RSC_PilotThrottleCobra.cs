/*
 * Holds a throttle setting while nudging it against changes in height. Play reads reactive, zeroes
 * TargetSpeed and records the height. Each FixedUpdate eases throttle toward RSC_value plus a
 * correction, and Close leaves exactly RSC_value.
 */
using UnityEngine;

public class RSC_PilotThrottleCobra : RSequencerCommand {

	private float startValue = 0f;
	private ScriptPilot scriptPilot;

	private float reactive = 0.001f;
	private float target;

	public override void Start() {
		scriptPilot = GetComponent<ScriptPilot>();
		base.Start ();
	}

	public override void Play() {
		string[] parts = commandVerb.Split(new string [] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < parts.Length; i++) {
			string p = parts [i];

			if (isParamName (p, "reactive")) {
				reactive = getParameterFloat (p);
			}
		}

		base.Play ();
		scriptPilot.TargetSpeed = 0f;
		startValue = scriptPilot.transform.position.y;
		target = RSC_value;
	}

	public void FixedUpdate() {
		if (!isPlaying) {
			return;
		}
		// startValue is overwritten each step, so the correction uses the height lost since the
		// last step: a 0.5 drop with deltaTime 0.02 and reactive 0.001 adds 0.00001.
		target = RSC_value + (startValue - scriptPilot.transform.position.y) * Time.deltaTime * reactive;
		startValue = scriptPilot.transform.position.y;
		scriptPilot.ThrottleInput = Mathf.Lerp(scriptPilot.ThrottleInput, target, Time.deltaTime * RSC_lerp);
	}

	public override void Close() {
		scriptPilot.ThrottleInput = RSC_value;
		base.Close ();
	}

	public override string GetCommandDescription() {
		return string.Format ("Thottle to {0:0.00} {1:0.00} {2:0.00} {3:0.00}", RSC_value, target, startValue, (startValue - scriptPilot.transform.position.y));
	}


}
