using UnityEngine;

/// <summary>
/// Completes when the aircraft flies within Distance of the target (and within AltLimit of its
/// height, when set).
/// </summary>
public class LevelStep_FlyTo : LevelStep
{
	public override void Update()
	{
		if (TargetGO != null && HorizontalDistance() < Distance && WithinAltLimit())
			Accomplished = true;
	}
}
