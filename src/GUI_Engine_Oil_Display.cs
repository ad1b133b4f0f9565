/*
 * The oil dial uses half the engine's oil reading, so a raw 1 fills the dial halfway.
 */
using UnityEngine;

public class GUI_Engine_Oil_Display : GUI_Engine_Display {
	
	public override float getTargetValue ()
	{
		return Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].getCurrenOil() * 0.5f;
	}
}
