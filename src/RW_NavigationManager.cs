using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Navigation to the current target: its distance in metres, the angle between the aircraft's
/// heading and the target's bearing, and the angle the aircraft is seen at above the target
/// (the glide slope), plus the target's ILS when it has one.
/// </summary>
public class RW_NavigationManager : MonoBehaviour
{
	public class State
	{
		public float Distance;
		public float HAngle;
		public float VAngle;
	}

	public static RW_NavigationManager instance;

	public string CurrentIdent;
	public State NavigationState = new State();
	public RW_ILS CurrentILS;

	TargetTag target;

	public List<TargetTag> TargetTags
	{
		get { return TargetTag.AllTargetTags.Where(t => t.enabled).ToList(); }
	}

	void Awake()
	{
		instance = this;
	}

	public void SetTargetTag(TargetTag tag)
	{
		target = tag;
		CurrentIdent = tag != null ? tag.Name : string.Empty;
		CurrentILS = tag != null ? tag.GetComponentInChildren<RW_ILS>() : null;
		if (GUITargetMarks.instance != null)
			GUITargetMarks.instance.SearchTargets();
	}

	void Update()
	{
		if (target == null || Level.ActiveLevel == null || Level.ActiveLevel.ActiveAircraft == null)
			return;
		Transform aircraft = Level.ActiveLevel.ActiveAircraft.transform;
		Vector3 d = target.transform.position - aircraft.position;
		Vector3 flat = new Vector3(d.x, 0, d.z);
		Vector3 heading = new Vector3(aircraft.forward.x, 0, aircraft.forward.z);
		NavigationState.Distance = flat.magnitude;
		NavigationState.HAngle = Vector3.Angle(heading, flat);
		NavigationState.VAngle = Mathf.Atan2(-d.y, Mathf.Max(flat.magnitude, 1f)) * Mathf.Rad2Deg;
	}
}
