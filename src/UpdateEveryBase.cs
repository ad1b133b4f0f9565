/*
 * Calls the overridable UpdateEvery at once on enable and then every updateEvery seconds, stopping
 * on disable; changes to the interval apply at the next enable.
 */
using UnityEngine;

public class UpdateEveryBase : MonoBehaviour {

	public float updateEvery = 0.2f;

	protected virtual void OnEnable() {
		InvokeRepeating("UpdateEvery", 0, updateEvery);
	}

	protected virtual void OnDisable() {
		CancelInvoke("UpdateEvery");
	}

	protected virtual void UpdateEvery() {
	}
}
