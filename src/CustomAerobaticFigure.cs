using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's own figure: its info and the maneuvers recorded for it.
/// </summary>
public class CustomAerobaticFigure
{
	public CustomAerobaticFigureInfo info;
	public List<Maneuver> maneuvers;
}
