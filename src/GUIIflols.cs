/*
 * Drives a landing-light indicator with four images: off, high, on-glide and low. Every 0.4 s,
 * updateGUI works out a state from the ILS geometry and changes the image only when that state
 * differs from the last one shown. It uses a UISprite name when one exists, and otherwise the
 * renderer material's main texture.
 */
using UnityEngine;

public class GUIIflols : MonoBehaviour {
	
	public Texture2D Iflols0;
	public Texture2D Iflols1;
	public Texture2D Iflols2;
	public Texture2D Iflols3;

	public string SpriteIFLOLS0 = "IFLOLS_0";
	public string SpriteIFLOLS1 = "IFLOLS_1";
	public string SpriteIFLOLS2 = "IFLOLS_2";
	public string SpriteIFLOLS3 = "IFLOLS_3";

	private UISprite sprite;
	
	/// <summary>
	/// Last state applied; -1 also means the "off" image.
	/// </summary>
	private int iflolsState = -1;
	
	void Awake()
	{
		this.sprite = this.GetComponent<UISprite>();
	}
	
	void OnEnable () 
	{
		iflolsState = -1;
		InvokeRepeating("updateGUI", 0.0f, 0.4f);	
	}
	
	void OnDisable () 
	{
		CancelInvoke ("updateGUI");	
	}
	
	private void updateGUI()
	{
		// The indicator stays -1 unless all of these hold: an ILS is selected, the gear is down,
		// the aerial state is PARK, the aircraft is within 6000 units of the ILS, and the
		// horizontal angle is under 20.
		int ifstate = -1;
		if (RW_NavigationManager.instance.CurrentILS != null && InputManager.ActiveInputManager.StatoLandingGear == eGearState.DOWN && InputManager.ActiveInputManager.StatoAereo == eAerealState.PARK && Vector3.Distance(RW_NavigationManager.instance.CurrentILS.transform.position, StateManager.ActiveStateManager.AircraftPosition) < 6000 &&
		    RW_NavigationManager.instance.NavigationState.HAngle < 20) 
		{
			// A vertical angle under 2.5 gives state 2, over 5.0 gives state 0, and between them
			// gives state 1; for example, 3.0 gives 1, which shows IFLOLS_2.
			if(RW_NavigationManager.instance.NavigationState.VAngle < 2.5f) 
				ifstate = 2;
			else if(RW_NavigationManager.instance.NavigationState.VAngle > 5.0f)
				ifstate = 0;
			else 
				ifstate = 1;
		}
		
		if (this.sprite != null) 
		{
			if (ifstate != iflolsState) 
			{
				iflolsState = ifstate;
				// The state numbers run one behind the image indices: -1 shows image 0, and 2
				// shows image 3.
				switch (iflolsState) 
				{
					case -1:
						this.sprite.spriteName = SpriteIFLOLS0; 
						break;
					case 0:
						this.sprite.spriteName = SpriteIFLOLS1; 
						break;
					case 1:
						this.sprite.spriteName = SpriteIFLOLS2; 
						break;
					case 2:
						this.sprite.spriteName = SpriteIFLOLS3; 
						break;
				}
			}
		}
		else
		{
			if (ifstate != iflolsState) 
			{
				iflolsState = ifstate;
				switch (iflolsState) 
				{
					case -1:
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Iflols0);
						break;
					case 0: 
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Iflols1);
						break;
					case 1: 
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Iflols2);
						break;
					case 2: 
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Iflols3);
						break;
				}
			}
		}
	}
}
