/*
 * Holds the data for a challenger's starting placement; the constructor takes distance third,
 * before directionAngle, unlike the field order.
 */
using UnityEngine;

public class ChallengerRelativePosition {
	
	public bool startFling = false;
	public float positionAngle = 0f;
	public float directionAngle = 0f;
	public float altitude = 0f;
	public float distance = 6000f;
	
	public ChallengerRelativePosition (bool _startFling, float _positionAngle, float _distance, float _directionAngle, float _altitude )
	{
		this.startFling = _startFling;
		this.positionAngle = _positionAngle;
		this.distance = _distance;
		this.directionAngle = _directionAngle;
		this.altitude = _altitude;
	}
}
