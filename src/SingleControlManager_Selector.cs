/*
 * Drives a three-position selector: a drag picks index 0 (up), 1 (sideways) or 2 (down), and the
 * chosen index lights its green LED and label and rotates the background. RevealWidget must fill
 * the widget arrays before SelectedIndex is first set, because the setter writes to them; Awake
 * does this, then sets the start index, then calls base.Awake. Tutorial hints run through
 * showEvidenceVerb, which picks the finger direction and orange LED from the verb, and then
 * through repeated setEvidence calls that fade and move the finger. Releasing a touch sends
 * OnSelectionChange to this GameObject.
 */
using UnityEngine;

public class SingleControlManager_Selector : SingleControlManager {
	/// <summary>
	/// The x component sets how far the tutorial finger travels sideways, and the y component sets
	/// how far it travels up or down.
	/// </summary>
	public Vector3 fingerMove = new Vector3 (100f, 100f, 0f);
	private Vector3 fingerPositionStart;
	private Vector3 fingerDirection;
	/// <summary>
	/// These are z rotations of the background in degrees: Up is used for index 0, Center for index
	/// 1, and Bottom for every other value.
	/// </summary>
	public float SelectionRotationUp = -64f;
	public float SelectionRotationBottom = 64f;
	public float SelectionRotationCenter;
	public Color LabelColor = Color.green;
	public Color TutorialLabelColor = new Color(1,.5f,0f,1f);

	UIWidget backgroundWidget;
	UIWidget panelWidget;
	UISprite fingerWidget;
	private UIWidget[] labelWidget;
	private UIWidget[] greenLedWidget;
	private UIWidget[] orangeLedWidget;
	private int tutorialIndex;

	/// <summary>
	/// The start value of -99 is outside 0..2, so the first assignment in Awake always counts as a
	/// change and runs the setter's refresh.
	/// </summary>
	private int _selectedIndex = -99;
	public int SelectedIndexAtStart = 1;


	/// <summary>
	/// Every child named here must exist, or the lookup fails. The finger's local position is saved
	/// as the rest point that setEvidence offsets from.
	/// </summary>
	private void RevealWidget(){
		backgroundWidget = this.transform.FindChild ("Background").GetComponent<UIWidget> ();
		panelWidget = this.transform.FindChild ("Panel").GetComponent<UIWidget> ();
		fingerWidget = this.transform.FindChild ("finger").GetComponent<UISprite> ();
		fingerPositionStart = fingerWidget.transform.localPosition;

		labelWidget = new UIWidget[3];
		greenLedWidget = new UIWidget[3];
		orangeLedWidget = new UIWidget[3];
		for (int i=0; i<3; i++) {
			labelWidget [i] = this.transform.FindChild ("Label" + i).GetComponent<UIWidget> ();
			greenLedWidget [i] = this.transform.FindChild ("Led" + i).GetComponent<UIWidget> ();
			orangeLedWidget [i] = this.transform.FindChild ("Tut" + i).GetComponent<UIWidget> ();
		}
	
	}

	public int SelectedIndex
	{
		get{ return _selectedIndex; }
		set{ 
			// The setter only refreshes the widgets when the value changes. A value outside 0..2
			// hides all LEDs and labels and falls through to the Bottom rotation.
			if (_selectedIndex != value) {
				_selectedIndex = value;
				for(int i=0; i<3; i++) {
					greenLedWidget[i].gameObject.SetActive(i==_selectedIndex);
					labelWidget[i].gameObject.SetActive(i==_selectedIndex);
				}
				backgroundWidget.transform.localEulerAngles = new Vector3(0f, 0f, SelectedIndex == 0 ? SelectionRotationUp : SelectedIndex ==1 ?SelectionRotationCenter:SelectionRotationBottom);
			}
		}
	}

	protected override void Awake()
	{
		RevealWidget ();
		SelectedIndex = SelectedIndexAtStart;
		base.Awake ();
	}

	//Control aspect
	public override void setAlpha (float alpha) {
		// Only the background uses the alpha that is passed in. The panel, LEDs and labels take
		// their alpha from getVisibilityRatio instead.
		backgroundWidget.color = new Color(1,1,1,alpha);
		Color normalColor = new Color(1,1,1,getVisibilityRatio());

		Color labelColor = new Color(LabelColor.r, LabelColor.g, LabelColor.b, getVisibilityRatio());

		panelWidget.color = normalColor;

		for(int i=0; i<3; i++) {
			greenLedWidget[i].color = normalColor;
			labelWidget[i].color = labelColor;
		}
	}

	//TUTORIAL aspect
	public override void setEvidence(float evidence, string verb){
		// The tint runs from pure red at evidence 0 to white at evidence 1.
		Color red = new Color(1,evidence,evidence,1);
		Color normalColor = new Color(1,1,1,evidence);
		Color tutorialLabelColor = new Color(TutorialLabelColor.r, TutorialLabelColor.g, TutorialLabelColor.b, evidence);

		backgroundWidget.color = red;
		panelWidget.color = Color.white;
		for(int i=0; i<3; i++) {
			greenLedWidget[i].color = Color.white;
			labelWidget[i].color = tutorialLabelColor;
			orangeLedWidget[i].color = normalColor;
		}
		
		fingerWidget.gameObject.SetActive (evidence>.15f);
		// The finger stays at rest up to evidence 0.45 and reaches full travel at 0.7. For
		// example, evidence 0.575 gives 0.125, a cursor value of 0.5, and a cubic ease-in of that
		// value.
		float fingerPosition = Mathf.Clamp (evidence - .45f, 0, .25f);
		float cursorPosition = fingerPosition / .25f;
		fingerWidget.transform.localPosition = fingerPositionStart + fingerDirection * Easing.EaseIn (cursorPosition, EasingType.Cubic);
		
		// This is true below 0.3 and above 0.85, and false in between.
		bool simul = (evidence < .3f) || (evidence > .85f);
		setSpriteForClickSimulation (fingerWidget, simul);
	}

	protected override void showEvidenceVerb(string verb){
		// The verb must be "Tut" followed by an integer, such as "Tut2" giving 2. Any other suffix
		// makes int.Parse throw.
		tutorialIndex = int.Parse(verb.Substring(3));
		fingerWidget.spriteName = fingerUpSpriteName;

		fingerWidget.gameObject.SetActive (true);
		// The default is up, matching index 0. Index 1 points right and index 2 points down, which
		// mirrors the drag directions in OnDrag.
		fingerDirection = Vector3.up*fingerMove.y;
		if (tutorialIndex == 1)
			fingerDirection = Vector3.right * fingerMove.x;
		if (tutorialIndex == 2)
			fingerDirection = Vector3.down*fingerMove.y;
		
		for(int i=0; i<3; i++) {
			orangeLedWidget[i].gameObject.SetActive(verb.Equals("Tut"+i));
			labelWidget[i].gameObject.SetActive(verb.Equals("Tut"+i));
		}
	}

	protected override void hideEvidenceVerb (string verb){
		fingerWidget.gameObject.SetActive (false);
		for(int i=0; i<3; i++) {
			orangeLedWidget[i].gameObject.SetActive(false);
			// When the hint ends, only the label of the current selection is shown again.
			labelWidget[i].gameObject.SetActive(i==_selectedIndex);
		}
	}

	//Managing input

	private Vector2 dragTotal = Vector2.zero;
	//a touch has just started
	public override void OnPress(bool isPressed)
	{	
		// The drag total resets only when the pressed state actually changes, so each touch starts
		// counting from zero.
		if (isCurrentlyPressed != isPressed) {
			dragTotal = Vector2.zero;	
			if (!isPressed) {
				//a touch just ended, callback
				gameObject.SendMessage("OnSelectionChange", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		base.OnPress (isPressed);
	}


	void OnDrag (Vector2 delta)
	{
		dragTotal += delta;
		// A selection is made only once the accumulated drag is longer than about 5.5 units
		// (squared length above 30). A mostly horizontal drag picks 1. For example, (4,5) has
		// squared length 41 and |y| greater than |x|, with y positive, so it picks 0. A tie where
		// |x| equals |y| takes the vertical branch.
		if (dragTotal.sqrMagnitude > 30f) {
			int curSelectIndex = SelectedIndex;
			if (Mathf.Abs (dragTotal.x) > Mathf.Abs (dragTotal.y)) {
				curSelectIndex = 1;
			} else if (dragTotal.y > 0) {
				curSelectIndex = 0;
			} else {
				curSelectIndex = 2;
			}
			if (curSelectIndex != SelectedIndex) {
				// The sound plays only when the selection really changes, and only if an
				// AudioSource is attached.
				if (GetComponent<AudioSource>()){
					GetComponent<AudioSource>().Play();
				}
				SelectedIndex = curSelectIndex;
			}
		}
	}

}
