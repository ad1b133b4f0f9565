/*
 * An OnSwitch message fires the active aircraft's engine at engineIndex.
 */
using UnityEngine;

public class GUI_EngineSwitch : MonoBehaviour {
	public int engineIndex=1;


	void OnSwitch(bool value)
	{
		Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].FireEngine();
	}
}
