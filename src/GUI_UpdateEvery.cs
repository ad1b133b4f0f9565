/*
 * Base for displays refreshed on a timer: UpdateEvery runs at once on enable and then every
 * updateEvery seconds. It is invoked by name, so subclass overrides are the ones called.
 */
using UnityEngine;

public class GUI_UpdateEvery : MonoBehaviour 
{
	public float updateEvery = 0.2f;

	protected virtual void OnEnable() 
	{
		// The interval is read here, so a change to updateEvery takes effect only on the next
		// enable.
		InvokeRepeating("UpdateEvery", 0.0f, updateEvery);	
	}

	protected virtual void OnDisable() 
	{
		CancelInvoke("UpdateEvery");	
	}

	public void UpdateNow() 
	{
		UpdateEvery();
	}

	protected virtual void UpdateEvery() {}
}
