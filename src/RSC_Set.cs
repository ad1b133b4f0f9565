/*
 * Places this object once and aims it. Play reads an optional look-at target and offset, then sets
 * the position to the target plus a turned offset, or to RSC_position if there is no target. It
 * points a child camera, or the object itself, at the look-at point and closes at once.
 */
using UnityEngine;

public class RSC_Set : RSequencerCommand {

	private GameObject RSC_lookattarget;
	private Vector3 RSC_lookatoffset = Vector3.zero;
	private Camera refCamera;

	public override void Play() {
		refCamera = GetComponentInChildren<Camera> ();

		// The look-at target and offset default to the placement ones unless the command overrides
		// them.
		RSC_lookatoffset = RSC_offset;
		RSC_lookattarget = RSC_target;
		string[] parts = commandVerb.Split(new string [] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < parts.Length; i++) {
			string p = parts [i];

			if (isParamName (p, "lookattarget")) {
				RSC_lookattarget = this.getTarget (getParameterString (p));
			}
			if (isParamName (p, "lookatoffset")) {
				RSC_lookatoffset = getParameterVector3 (p);
			}
		}

		if (RSC_target != null) {
			// The placement offset is turned by the placement target's orientation.
			transform.position = RSC_target.transform.position + RSC_target.transform.TransformDirection (RSC_offset);
		} else {
			// With no target, RSC_position is used as a world position.
			transform.position = RSC_position;
		}

		if (RSC_lookattarget != null) {
			if (refCamera != null) {
				refCamera.transform.LookAt (RSC_lookattarget.transform.position + RSC_lookattarget.transform.TransformDirection (RSC_lookatoffset));
			} else {
				transform.LookAt (RSC_lookattarget.transform.position + RSC_lookattarget.transform.TransformDirection (RSC_lookatoffset));
			}
		}

		Close ();
	}

}
