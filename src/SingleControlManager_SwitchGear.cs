/*
 * A landing-gear switch that toggles like a plain switch, but only when the states read from
 * InputManager and StateManager allow it. When a toggle is refused outside the restricted mode, it
 * shows the optional speedEvidence warning for about two seconds and plays the attached sound.
 * Update counts that time down and hides the warning.
 */
using UnityEngine;

public class SingleControlManager_SwitchGear : SingleControlManager {
	protected UIWidget backgroundWidget;
	protected UIWidget checkmarkWidget;
	protected UIWidget speedEvidenceWidget;
	private UIWidget gearEvidenceWidget;
			
	public bool startChecked;
	private bool _checked = true;
	protected float timeleft = 0;
	
	public bool Checked {
		get{ return _checked; }
		set{
			if (backgroundWidget == null) RevealWidget();
			
			backgroundWidget.enabled     = !value;
			checkmarkWidget.enabled      =  value;
			_checked                     =  value;
		}
	}
	
	protected virtual void RevealWidget(){
		backgroundWidget = this.transform.FindChild ("Background").GetComponent<UIWidget> ();
		checkmarkWidget = this.transform.FindChild ("Checkmark").GetComponent<UIWidget> ();
		gearEvidenceWidget = this.transform.FindChild ("gearEvidence").GetComponent<UIWidget> ();
		// speedEvidence is optional. When it is absent, a refused toggle only plays the sound.
		if (this.transform.FindChild ("speedEvidence") != null) {
			speedEvidenceWidget = this.transform.FindChild("speedEvidence").GetComponent<UIWidget> ();
		}
	}
	
	protected override void Awake()
	{
		RevealWidget ();
		Checked = startChecked;
		base.Awake ();
	}
	
	//Control aspect
	public override void setAlpha (float alpha) {
		Color white = new Color(1,1,1,alpha);
		backgroundWidget.color = white;
		checkmarkWidget.color = white;
	}
	
	public virtual void OnSwitchClick () {
		// When controls are disabled, the click does nothing at all.
		if (ControlsDisabled)
			return;
		// In this branch the switch toggles only on the ground with the gear UP or DOWN. A refused
		// toggle here gives no warning.
		if ((Level.ActiveLevel != null) && !StateManager.ActiveStateManager.ControlModeFull) {
			if (InputManager.ActiveInputManager.StatoAereo == eAerealState.ON_GROUND){
				if (InputManager.ActiveInputManager.StatoLandingGear == eGearState.UP || (InputManager.ActiveInputManager.StatoLandingGear == eGearState.DOWN)){
					Checked = !Checked;
					SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
				}
			}
		} else {
			
			// A toggle needs the plane on the ground, the gear UP or DOWN, and one of: speed below
			// 180, the switch currently checked, or a tutorial level. For example, speed 200,
			// unchecked and not a tutorial is refused.
			if (InputManager.ActiveInputManager.StatoAereo == eAerealState.ON_GROUND)
				if (StateManager.ActiveStateManager.Speed < 180 || Checked || (Level.ActiveLevel as Level_Tutorial) != null )
					if (InputManager.ActiveInputManager.StatoLandingGear == eGearState.UP || (InputManager.ActiveInputManager.StatoLandingGear == eGearState.DOWN)){
						Checked = !Checked;
						SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
						return;
					}
			//The gear cannot be switched now: warn the player
			if (speedEvidenceWidget != null) {
				// This sets the warning to last two seconds, counted down in Update.
				timeleft = 2;
				speedEvidenceWidget.gameObject.SetActive(true);
			}
			if (this.gameObject.GetComponent<AudioSource>() != null) {
				this.gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public virtual void OnDragEnd () {		
		OnSwitchClick();
	}

	protected override void Update ()
	{
		base.Update ();

		if (speedEvidenceWidget != null && speedEvidenceWidget.gameObject.activeSelf) {
			// The check runs before the decrement, so the warning hides on the first frame after
			// timeleft drops below zero, a little over two seconds after it appeared.
			if (timeleft < 0)
				speedEvidenceWidget.gameObject.SetActive(false);

			timeleft -= Time.deltaTime;
		}
	}
}
