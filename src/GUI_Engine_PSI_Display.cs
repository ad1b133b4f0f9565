/*
 * An engine dial driven directly by the PSI reading of engine engineIndex.
 */
using UnityEngine;

public class GUI_Engine_PSI_Display : GUI_Engine_Display {
	
	public override float getTargetValue ()
	{
		return Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].getCurrentPSI();
	}
}
