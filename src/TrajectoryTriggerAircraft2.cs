/*
 * Variant of the trigger for TrajectoryControllerAircraft. On a matching collider it always copies
 * the next target, follow mode, rotation speed, speed factor and target distance onto the parent's
 * controller. Speed is still overridden only when OverridesSpeed is set.
 */
using UnityEngine;

public class TrajectoryTriggerAircraft2 : TrajectoryTrigger {
	
	public bool SimplifyFollow;
	public float RotationSpeed = 1;
	public float SpeedFactor = 5;
	public float TargetDistance = 200;

	protected override void OnTriggerEnter(Collider other)
	{
		if(other.name == TriggerColliderName)
		{
			TrajectoryControllerAircraft ta = other.transform.parent.GetComponent<TrajectoryControllerAircraft>();
			ta.NextTarget = NextTarget;
			if(OverridesSpeed)
			{
				ta.TargetSpeed = TargetSpeed;
			}
			
			ta.SimplifyFollow = SimplifyFollow;
			ta.RotationSpeed = RotationSpeed;
			ta.SpeedFactor = SpeedFactor;
			ta.TargetDistance = TargetDistance;
			
			if(!string.IsNullOrEmpty(Message))
			{
				Level.ActiveLevel.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
				other.transform.parent.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
