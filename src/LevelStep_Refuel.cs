using UnityEngine;

/// <summary>
/// Completes when the aircraft joins the tanker within Distance (and AltLimit, when set); the
/// tanks are filled then.
/// </summary>
public class LevelStep_Refuel : LevelStep
{
	public override void Update()
	{
		if (TargetGO != null && Vector3.Distance(TargetGO.transform.position, Aircraft.transform.position) < Distance && WithinAltLimit())
		{
			Aircraft.FuelLeft = Aircraft.InitialFuel;
			Accomplished = true;
		}
	}
}
