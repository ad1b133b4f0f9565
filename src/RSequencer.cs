using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs a script (Inputs, one command a line; empty lines and lines starting with "//" are skipped)
/// on its object, one command after another. Playing again starts the script over from the
/// object's starting pose.
/// </summary>
public class RSequencer : MonoBehaviour
{
	public List<GameObject> Targets = new List<GameObject>();
	public TextAsset Inputs;

	public bool Finished { get; private set; }

	string[] lines = new string[0];
	int next;
	RSequencerCommand current;
	bool playing;
	float startSpeed = -1;

	public void Play()
	{
		Stop();
		lines = Inputs == null ? new string[0] : Inputs.text.Replace("\r", "").Split('\n')
			.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("//")).ToArray();
		ScriptPilot pilot = GetComponent<ScriptPilot>();
		if (pilot != null)
		{
			if (startSpeed < 0)
				startSpeed = pilot.Velocita;
			transform.localPosition = pilot.startPosition;
			transform.localEulerAngles = pilot.startEulerAngles;
			pilot.Velocita = startSpeed;
		}
		next = 0;
		Finished = false;
		playing = true;
	}

	public void Stop()
	{
		if (current != null)
			Destroy(current);
		current = null;
		playing = false;
	}

	void Update()
	{
		if (!playing)
			return;
		if (current == null)
		{
			if (next >= lines.Length)
			{
				playing = false;
				Finished = true;
				return;
			}
			current = RSequencerCommand.Create(gameObject, lines[next++], Targets);
			return;
		}
		if (!current.started)
			return;
		if (!current.isPlaying && !current.closed)
			current.Play();
		if (current.closed)
		{
			Destroy(current);
			current = null;
		}
	}
}
