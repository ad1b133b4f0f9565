using UnityEngine;

/// <summary>
/// Reconnaissance: completes after the aircraft has stayed within Distance of the target for ten
/// seconds; the time left counts down only while it is there.
/// </summary>
public class LevelStep_Recoinssance : LevelStep
{
	public float RecoinssanceTimeLeft = 10;

	public override void Update()
	{
		if (TargetGO != null && HorizontalDistance() < Distance && WithinAltLimit())
			RecoinssanceTimeLeft = Mathf.Max(0, RecoinssanceTimeLeft - Time.deltaTime);
		if (RecoinssanceTimeLeft <= 0)
			Accomplished = true;
	}
}
