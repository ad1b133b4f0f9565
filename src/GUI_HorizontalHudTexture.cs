/*
 * Moves an attitude texture from the aircraft's Euler angles. The roll (z) rotates the object the
 * opposite way, and the pitch (x) scrolls the texture's vertical UV offset. OnEnable sets the
 * offset once, so the first frame is not drawn with an old value.
 */
using UnityEngine;

public class GUI_HorizontalHudTexture : MonoBehaviour 
{
	// Textura delll'orizzonte
	private UITexture texture; 

	private void Awake()
	{
		texture = GetComponent<UITexture>();
	}

	private void OnEnable()
	{
		// The vertical offset is 1 minus pitch over 180, so an x angle of 18 gives 0.9.
		texture.uvRect = new Rect(0, (1 - (StateManager.ActiveStateManager.AircraftEulerAngles.x/180)), 1, 1);
	}

	private void Update()
	{
		gameObject.transform.eulerAngles = new Vector3(0f, 0f, - StateManager.ActiveStateManager.AircraftEulerAngles.z);	

		texture.uvRect = new Rect(0, 1 - (StateManager.ActiveStateManager.AircraftEulerAngles.x/180), 1, 1);
	}
}
