using UnityEngine;

/// <summary>
/// Shows its radio message and completes once the message has been on screen for its duration.
/// </summary>
public class LevelStep_Message : LevelStep
{
	public override void Update()
	{
		float shown = Message != null ? Message.delay + Message.duration : 0;
		if (Time.time - startTime >= shown)
			Accomplished = true;
	}
}
