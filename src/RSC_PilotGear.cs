/*
 * Command that raises the gear when its value is 0, lowers it for any other value, then closes.
 */
using UnityEngine;

public class RSC_PilotGear : RSequencerCommand {

	private ScriptPilot scriptPilot;



	public override void Start() {
		scriptPilot = GetComponent<ScriptPilot>();
		base.Start ();
	}

	public override void Play() {
		if (RSC_value == 0f) {
			scriptPilot.GearUp ();
		} else {
			scriptPilot.GearDown ();
		}
		Close ();
	}

	public override string GetCommandDescription() {
		return string.Format ("Gear {0}", RSC_value);
	}

}
