/*
 * Command that raises the hook when its value is 0, lowers it for any other value, then closes.
 */
using UnityEngine;

public class RSC_PilotHook : RSequencerCommand {

	private ScriptPilot scriptPilot;

	public override void Start() {
		scriptPilot = GetComponent<ScriptPilot>();
		base.Start ();
	}

	public override void Play() {
		if (RSC_value == 0f) {
			scriptPilot.HookUp ();
		} else {
			scriptPilot.HookDown ();
		}
		Close ();
	}

	public override string GetCommandDescription() {
		return string.Format ("Hook {0}", RSC_value);
	}

}
