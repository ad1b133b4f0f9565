/*
 * Shows or hides the stall indicator every 0.4 seconds from the active aircraft's Stallo flag.
 */
using UnityEngine;

public class GUIStall : MonoBehaviour {

	private UISprite sprite;

	void Awake()
	{
		sprite=this.GetComponent<UISprite>();
	}

	void OnEnable()
	{
		InvokeRepeating("updateGUI",0.0f,0.4f);
	}

	void OnDisable()
	{
		CancelInvoke("updateGUI");
	}

	void updateGUI()
	{
		// Without a UISprite, the Renderer is toggled instead.
		if(sprite!=null)
		{
			sprite.enabled=Level.ActiveLevel.ActiveAircraft.Stallo;
		}
		else
		{
			this.GetComponent<Renderer>().enabled=Level.ActiveLevel.ActiveAircraft.Stallo;
		}
	}
}
