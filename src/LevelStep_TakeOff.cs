using UnityEngine;

/// <summary>
/// Completes once the aircraft is airborne and Distance away from the airport it left.
/// </summary>
public class LevelStep_TakeOff : LevelStep
{
	public override void Update()
	{
		if (Aircraft.Stato == eAereoState.INVOLO && (TargetGO == null || HorizontalDistance() > Distance))
			Accomplished = true;
	}
}
