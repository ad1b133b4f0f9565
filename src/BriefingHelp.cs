using UnityEngine;

/// <summary>
/// A help hint of a level: after time seconds, the text of the localization key parameter is shown
/// and the named control is pointed out. name "generic" is a plain text hint.
/// </summary>
public class BriefingHelp
{
	public string name;
	public float time;
	public string parameter;
	public string control;
}
