/*
 * Combines a slider under the child "Slider", which eases back to ReleasePosition while not
 * pressed, with a two-state switch whose Background and Checkmark halves are shown one at a time.
 * The Checked setter keeps exactly one half visible and clickable, and it caches the widgets
 * itself if Awake has not run yet. setIsControlEnabled follows the same one-half rule. The
 * tutorial verbs "brake", "brakedown" and "gear" choose which hint setEvidence animates.
 */
using UnityEngine;

public class SingleControlManager_Slider_And_Switch : SingleControlManager {
	public float ReleasePosition;
	protected UISlider slider;
	UIWidget backgroundWidget;
	UIWidget sliderWidget;
	UIWidget thumbWidget;
	UIWidget checkmarkWidget;
	public float ReturnVelocity = 10;
	public bool AutoReturn = true;
	public float evidenceArrowMoveAmount = 30;
			
	public bool startChecked;
	/// <summary>
	/// Awake overwrites this value with startChecked, so the initial true only matters if the
	/// getter is read before Awake.
	/// </summary>
	private bool _checked = true;
	private Vector3 brakeEvidenceOriginalPosition;
	private UIWidget brakeEvidenceWidget;
	private UIWidget gearEvidenceWidget;

	public bool Checked {
		get{ return _checked; }
		set{
			// Setting Checked before Awake still works, because the widgets are looked up on
			// demand.
			if (backgroundWidget == null) RevealWidget();

			// Each half's visibility and its collider are kept in step, so only the visible half
			// can receive clicks.
			backgroundWidget.enabled     = !value;
			backgroundWidget.GetComponent<Collider>().enabled = !value;
			checkmarkWidget.enabled      =  value;
			checkmarkWidget.GetComponent<Collider>().enabled     =  value;
			_checked                     =  value;
		}
	}


	private void RevealWidget(){
		sliderWidget = this.transform.FindChild ("Slider").GetComponent<UIWidget> ();
		slider = sliderWidget.GetComponent<UISlider> ();
		thumbWidget = this.transform.FindChild ("Thumb").GetComponent<UIWidget> ();
		brakeEvidenceWidget = thumbWidget.transform.FindChild ("brakeEvidence").GetComponent<UIWidget> ();
		brakeEvidenceOriginalPosition = brakeEvidenceWidget.transform.localPosition;
		backgroundWidget = this.transform.FindChild ("Background").GetComponent<UIWidget> ();
		checkmarkWidget = this.transform.FindChild ("Checkmark").GetComponent<UIWidget> ();
		gearEvidenceWidget = this.transform.FindChild ("gearEvidence").GetComponent<UIWidget> ();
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
		sliderWidget.color = white;
		thumbWidget.color = white;
		checkmarkWidget.color = white;
	}

	//TUTORIAL aspect
	public override void  setEvidence(float evidence, string verb){
		Color normalColor = new Color(1,1,1,evidence);
		
		if (verb.Equals("brake")){
			// The thumb goes from red at evidence 0 to white at evidence 1.
			thumbWidget.color = new Color(1,evidence,evidence,1);
		}
		else if (verb.Equals("brakedown")){
			thumbWidget.color = new Color(1,evidence,evidence,1);
			brakeEvidenceWidget.color = normalColor;
			// The brake arrow slides down by evidence times evidenceArrowMoveAmount from its
			// recorded rest position.
			brakeEvidenceWidget.transform.localPosition = brakeEvidenceOriginalPosition - Vector3.up*evidenceArrowMoveAmount*evidence;
		}else if (verb.Equals("gear")){
			gearEvidenceWidget.color = normalColor;
		}
	}

	protected override void showEvidenceVerb(string verb){
		backgroundWidget.color = Color.white;
		sliderWidget.color = Color.white;
		checkmarkWidget.color = Color.white;
		thumbWidget.color = Color.white;
		// Only the hint for the current verb is shown. "brake" shows neither hint and only tints
		// the thumb in setEvidence.
		gearEvidenceWidget.gameObject.SetActive(verb.Equals("gear"));
		brakeEvidenceWidget.gameObject.SetActive (verb.Equals("brakedown"));
	}
	
	protected override void hideEvidenceVerb(string verb){
		gearEvidenceWidget.gameObject.SetActive(false);
		brakeEvidenceWidget.gameObject.SetActive(false);
	}


	/// <summary>
	/// The switch flips first and then sends OnSwitch, so receivers already see the new Checked
	/// value.
	/// </summary>
	public virtual void OnSwitchClick () {
		Checked = !Checked;
		SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
	}

	public override void setIsControlEnabled (bool enabled) {
		// Enabling is done through colliders only, and the base method is not called; of the two
		// halves only the visible one takes clicks.
		this.GetComponent<Collider>().enabled = enabled;
		backgroundWidget.GetComponent<Collider>().enabled = enabled && !_checked;
		checkmarkWidget.GetComponent<Collider>().enabled = enabled && _checked;
	}

	protected override void Update(){
		if (Master.Paused)
			return;
		base.Update();
		// With AutoReturn off, the slider stays wherever it was released. Otherwise each frame
		// closes deltaTime times ReturnVelocity of the remaining gap; at 60 fps with a velocity of
		// 10, about 17% closes per frame.
		if (!AutoReturn) return;
		//reset (if control is disabled or if it is not pressed)
		if (!isCurrentlyPressed && (slider.value != ReleasePosition))
			slider.value = Mathf.Lerp(slider.value,ReleasePosition, Time.deltaTime*ReturnVelocity);
	}
}
