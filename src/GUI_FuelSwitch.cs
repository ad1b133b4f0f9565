/*
 * An OnSwitch message calls BrokeEngine on the active aircraft's engine at engineIndex.
 */
using UnityEngine;

public class GUI_FuelSwitch : MonoBehaviour {

	public int engineIndex=1;

	void OnSwitch(bool value)
	{
		Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].BrokeEngine();
	}

}
