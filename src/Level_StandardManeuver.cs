/*
 * Holds the aerobatic figure and which of its maneuvers the player flies.
 */
using UnityEngine;

public class Level_StandardManeuver : Level_Mission 
{
	[Space(50)]
	public AerobaticFigure figure;
	public int playAs=0;
	public int pony = 0;

}
