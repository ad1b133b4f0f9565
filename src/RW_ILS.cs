using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An instrument landing system at a runway threshold; its forward axis points out along the
/// approach, away from the runway.
/// </summary>
public class RW_ILS : MonoBehaviour
{
	public static List<RW_ILS> AllILSs = new List<RW_ILS>();

	void OnEnable()
	{
		AllILSs.Add(this);
	}

	void OnDisable()
	{
		AllILSs.Remove(this);
	}
}
