using UnityEngine;

/// <summary>
/// A typewriter on a label: setText writes the text a character at a time (at CharsPerSecond, in
/// real time), or at once when not animated.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UILabelWriter : MonoBehaviour
{
	public float CharsPerSecond = 30f;

	string target = string.Empty;
	float startTime;

	public UILabel label
	{
		get { return GetComponent<UILabel>(); }
	}

	public void setText(string text, bool animate)
	{
		target = text ?? string.Empty;
		startTime = Time.realtimeSinceStartup;
		label.text = animate ? string.Empty : target;
	}

	void Update()
	{
		if (label.text.Length >= target.Length)
			return;
		int shown = Mathf.Clamp(Mathf.FloorToInt((Time.realtimeSinceStartup - startTime) * CharsPerSecond), 0, target.Length);
		label.text = target.Substring(0, shown);
	}
}
