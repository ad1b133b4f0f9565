/*
 * Shows the altitude in feet on a text element, refreshed every half second. OnEnable checks for a
 * GUIText first and a TextMesh second, and starts the matching coroutine; if neither is present,
 * nothing runs. OnDisable stops both coroutines by name, which works only because they were
 * started by name.
 */
using UnityEngine;
using System.Collections;

public class GUIAlt : MonoBehaviour {
	
	public Material GreenMaterial;
	public Material RedMaterial;

	private void OnEnable () {
		if (this.GetComponent<GUIText>() != null)
			StartCoroutine ("updateValueGuiText");
		else if (this.GetComponent<TextMesh>() != null)
			StartCoroutine ("updateValueTextMesh");
	}
	
	private void OnDisable () {
		StopCoroutine ("updateValueGuiText");
		StopCoroutine ("updateValueTextMesh");
	}

	/// <summary>
	/// Dividing by 0.3048 turns metres into feet. "{0:0}" rounds with no group separators, so 1000
	/// m gives "3281".
	/// </summary>
	IEnumerator updateValueTextMesh() {
		while (true) 
		{
			if(StateManager.ActiveStateManager != null)
				this.GetComponent<TextMesh>().text = string.Format("{0:0}", (StateManager.ActiveStateManager.Altitude/0.3048f));
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Same loop as the TextMesh version, but "{0:#,##0}" adds group separators, so 1000 m gives
	/// "3,281" under a comma culture.
	/// </summary>
	IEnumerator updateValueGuiText () {
		while (true) 
		{
			if(StateManager.ActiveStateManager != null)
				this.GetComponent<GUIText>().text = string.Format("{0:#,##0}", (StateManager.ActiveStateManager.Altitude/0.3048f));
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}
