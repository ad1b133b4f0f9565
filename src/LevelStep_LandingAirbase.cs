using UnityEngine;

/// <summary>
/// Completes when the aircraft has landed within Distance of the airport and rolled to a stop.
/// </summary>
public class LevelStep_LandingAirbase : LevelStep
{
	public override void Update()
	{
		if ((Aircraft.Stato == eAereoState.ATERRA || Aircraft.Stato == eAereoState.INPONTE) && Aircraft.Velocita < 5 && HorizontalDistance() < Distance)
			Accomplished = true;
	}
}
