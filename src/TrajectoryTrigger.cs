/*
 * When a collider with the configured name enters, the TrajectoryControllerSimple on that
 * collider's parent is given a new NextTarget and, if OverridesSpeed is set, a new TargetSpeed. A
 * non-empty Message is sent to the active level and to the parent, and missing receivers are
 * ignored.
 */
using UnityEngine;

public class TrajectoryTrigger : MonoBehaviour {
	
	public Transform NextTarget;
	public string Message = string.Empty;
	public string TriggerColliderName = string.Empty;
	
	public bool OverridesSpeed;
	public float TargetSpeed = 15f;
	
	protected virtual void OnTriggerEnter(Collider other) 
	{
		if(other.name == TriggerColliderName)
		{
			other.transform.parent.GetComponent<TrajectoryControllerSimple>().NextTarget = NextTarget;
			if(OverridesSpeed)
			{
				other.transform.parent.GetComponent<TrajectoryControllerSimple>().TargetSpeed = TargetSpeed;
			}
			if(!string.IsNullOrEmpty(Message))
			{
				Level.ActiveLevel.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
				other.transform.parent.SendMessage(Message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
