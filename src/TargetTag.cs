using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named place the navigation and the steps can aim at; enabled tags are listed in AllTargetTags.
/// </summary>
public class TargetTag : MonoBehaviour
{
	public static List<TargetTag> AllTargetTags = new List<TargetTag>();

	public string Name;
	public float OnDistance = 100;
	public bool IsWaypoint;

	void OnEnable()
	{
		if (string.IsNullOrEmpty(Name))
			Name = name;
		AllTargetTags.Add(this);
	}

	void OnDisable()
	{
		AllTargetTags.Remove(this);
	}
}
