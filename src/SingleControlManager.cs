using UnityEngine;

/// <summary>
/// An on-screen control, registered by the level under its object's name. It knows when it is
/// pressed, fades with its visibility, and shows tutorial cues: Evidence(verb) pulses the control
/// with the verb's hint until StopEvidence.
/// </summary>
public class SingleControlManager : MonoBehaviour
{
	public string fingerUpSpriteName = "finger_up";
	public string fingerDownSpriteName = "finger_down";
	// Seconds of one pulse of a cue.
	public float evidencePeriod = 1f;

	public bool isCurrentlyPressed { get; private set; }

	bool controlEnabled = true;
	string evidenceVerb;
	float evidenceStart;

	// True while the control doesn't take input.
	public bool ControlsDisabled
	{
		get { return !controlEnabled; }
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		if (evidenceVerb != null)
			setEvidence(Mathf.PingPong((Time.realtimeSinceStartup - evidenceStart) * 2f / evidencePeriod, 1f), evidenceVerb);
	}

	public virtual void OnPress(bool isPressed)
	{
		isCurrentlyPressed = isPressed;
	}

	/// <summary>Enabled controls show fully, disabled ones faintly.</summary>
	public float getVisibilityRatio()
	{
		return controlEnabled ? 1f : 0.3f;
	}

	public virtual void setIsControlEnabled(bool enabled)
	{
		controlEnabled = enabled;
		setAlpha(getVisibilityRatio());
	}

	public virtual void setAlpha(float alpha)
	{
		UIWidget widget = getBoundWidget();
		if (widget != null)
			widget.alpha = alpha;
	}

	/// <summary>The control's widget: its own, or its Background's.</summary>
	public UIWidget getBoundWidget()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null && transform.Find("Background") != null)
			widget = transform.Find("Background").GetComponent<UIWidget>();
		return widget;
	}

	public virtual void setEvidence(float evidence, string verb)
	{
		setAlpha(0.5f + evidence / 2f);
	}

	protected virtual void showEvidenceVerb(string verb)
	{
	}

	protected virtual void hideEvidenceVerb(string verb)
	{
	}

	/// <summary>A finger shown pressing or lifted, to show how the control is used.</summary>
	public void setSpriteForClickSimulation(UISprite sprite, bool pressed)
	{
		sprite.spriteName = pressed ? fingerDownSpriteName : fingerUpSpriteName;
	}

	/// <summary>Starts the tutorial cue for verb: Press, Release, GearDown, GearUp, SmokeOn, SmokeOff, ...</summary>
	public void Evidence(string verb)
	{
		if (evidenceVerb == verb)
			return;
		if (evidenceVerb != null)
			hideEvidenceVerb(evidenceVerb);
		evidenceVerb = verb;
		evidenceStart = Time.realtimeSinceStartup;
		showEvidenceVerb(verb);
	}

	public void StopEvidence()
	{
		if (evidenceVerb == null)
			return;
		hideEvidenceVerb(evidenceVerb);
		evidenceVerb = null;
		setAlpha(getVisibilityRatio());
	}
}
