/*
 * Wraps a UISlider whose thumb carries "up" and "down" arrow widgets used as tutorial hints. Awake
 * caches the widgets, hides the arrows and records their rest positions before calling base.Awake.
 * setEvidence pushes the arrows apart in proportion to evidence, and hideEvidenceVerb hides them
 * and puts them back. Enabling or disabling the control also switches the UISlider component.
 */
using UnityEngine;

public class SingleControlManager_Slider : SingleControlManager {
	private Vector3 downOriginalPosition;
	private Vector3 upOriginalPosition;
	public float evidenceArrowMoveAmount = 30;

	protected UISlider slider;
	UIWidget backgroundWidget;
	UIWidget foregroundWidget;
	UIWidget thumbWidget;
	UIWidget upEvidenceWidget;
	UIWidget downEvidenceWidget;

	protected override void Awake()
	{
		slider = this.GetComponent<UISlider> ();
		// The background comes from getBoundWidget in the base class rather than from a child
		// lookup.
		backgroundWidget = getBoundWidget ();
		foregroundWidget = this.transform.FindChild ("Foreground").GetComponent<UIWidget> ();
		thumbWidget = this.transform.FindChild ("Thumb").GetComponent<UIWidget> ();
		upEvidenceWidget = thumbWidget.transform.FindChild ("up").GetComponent<UIWidget> ();
		downEvidenceWidget = thumbWidget.transform.FindChild ("down").GetComponent<UIWidget> ();
		upEvidenceWidget.gameObject.SetActive (false);
		downEvidenceWidget.gameObject.SetActive (false);
		// These rest positions are what setEvidence offsets from and what hideEvidenceVerb
		// restores.
		downOriginalPosition = downEvidenceWidget.transform.localPosition;
		upOriginalPosition = upEvidenceWidget.transform.localPosition;
		base.Awake ();
	}
	
	//Control aspect

	public override void setIsControlEnabled (bool enabled) {
		base.setIsControlEnabled (enabled);
		slider.enabled = enabled;
	}

	public override void setAlpha (float alpha) {
		Color white = new Color(1,1,1,alpha);
		backgroundWidget.color = white;
		foregroundWidget.color = white;
		thumbWidget.color = white;
	}

	//TUTORIAL aspect

	public override void setEvidence(float evidence, string verb){
		Color white = new Color(1,1,1,1);
		Color normalColor = new Color(1,1,1,evidence);
		backgroundWidget.color = white;
		foregroundWidget.color = white;
		// The thumb is tinted (1, 0.5, 0.5) at evidence 0 and turns white at evidence 1.
		thumbWidget.color = new Color(1,.5f+evidence/2f,.5f+evidence/2f,1);

		upEvidenceWidget.color = normalColor;
		downEvidenceWidget.color = normalColor;
		
		// Each arrow moves away from its rest point by evidence times evidenceArrowMoveAmount. For
		// example, evidence 0.5 with the default of 30 moves the down arrow 15 units down and the
		// up arrow 15 units up.
		downEvidenceWidget.transform.localPosition = downOriginalPosition - Vector3.up*evidenceArrowMoveAmount*evidence;
		upEvidenceWidget.transform.localPosition = upOriginalPosition + Vector3.up*evidenceArrowMoveAmount*evidence;
	}

	protected override void showEvidenceVerb(string verb){
		// Any verb other than "up" or "down" only turns the thumb red.
		thumbWidget.color = Color.red;
		if (verb.Equals("up"))
			upEvidenceWidget.gameObject.SetActive (true);

		if (verb.Equals("down"))
			downEvidenceWidget.gameObject.SetActive(true);
	}

	protected override void hideEvidenceVerb(string verb){
		thumbWidget.color = Color.white;
		upEvidenceWidget.gameObject.SetActive (false);
		upEvidenceWidget.transform.localPosition = upOriginalPosition;
		downEvidenceWidget.gameObject.SetActive (false);
		downEvidenceWidget.transform.localPosition = downOriginalPosition;
	}
}
