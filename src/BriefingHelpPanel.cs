using UnityEngine;

/// <summary>
/// The help panel of the in-game interface: shows a hint's text for a while and makes its control
/// give its "Press" cue meanwhile.
/// </summary>
public class BriefingHelpPanel : MonoBehaviour
{
	public UILabel text;
	// Seconds a hint stays.
	public float duration = 6f;

	SingleControlManager cued;
	float hideAt;

	public void Show(BriefingHelp help)
	{
		text.text = string.IsNullOrEmpty(help.parameter) ? string.Empty : Localization.Get(help.parameter);
		if (cued != null)
			cued.StopEvidence();
		cued = null;
		if (!string.IsNullOrEmpty(help.control) && Level.ActiveLevel != null && Level.ActiveLevel.SingleControls.ContainsKey(help.control))
		{
			cued = Level.ActiveLevel.SingleControls[help.control];
			cued.Evidence("Press");
		}
		hideAt = Time.realtimeSinceStartup + duration;
	}

	void Update()
	{
		if (hideAt > 0 && Time.realtimeSinceStartup >= hideAt)
		{
			hideAt = 0;
			text.text = string.Empty;
			if (cued != null)
				cued.StopEvidence();
			cued = null;
		}
	}
}
