using UnityEngine;

/// <summary>
/// Completes when the aircraft passes through its gate.
/// </summary>
public class LevelStep_Gate : LevelStep
{
	public void Pass()
	{
		Accomplished = true;
	}
}
