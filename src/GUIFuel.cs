/*
 * Shows the remaining fuel as one of seven images. It uses a UISprite name when the object has a
 * sprite, and otherwise swaps the main texture of the renderer's material. The first refresh runs
 * one second after enabling and then every 20 seconds. UpdateImmediate lets other code force a
 * refresh at once, for example right after fuel changes.
 */
using UnityEngine;

public class GUIFuel : MonoBehaviour {
	
	public Texture2D Fuel0;
	public Texture2D Fuel1;
	public Texture2D Fuel2;
	public Texture2D Fuel3;
	public Texture2D Fuel4;
	public Texture2D Fuel5;
	public Texture2D Fuel6;

	public string SpriteFuel0 = "FUEL_0";
	public string SpriteFuel1 = "FUEL_1";
	public string SpriteFuel2 = "FUEL_2";
	public string SpriteFuel3 = "FUEL_3";
	public string SpriteFuel4 = "FUEL_4";
	public string SpriteFuel5 = "FUEL_5";
	public string SpriteFuel6 = "FUEL_6";
	
	/// <summary>
	/// Cached in Awake; when it is null, the renderer path is used instead.
	/// </summary>
	private UISprite sprite;

	void Awake()
	{
		this.sprite = this.GetComponent<UISprite>();
	}

	void OnEnable () 
	{
		InvokeRepeating("updateOnScreen", 1f, 20f);
	}

	void OnDisable () 
	{
		CancelInvoke ("updateOnScreen");	
	}
	
	public void UpdateImmediate()
	{
		updateOnScreen();
	}

	/// <summary>
	/// FuelLeft is read as a fraction. The bands are 0.16 wide: 0.5 passes the 0.48 test and picks
	/// level 4, and 0.10 picks level 1. Level 0 is reached only at zero or below, so any fuel left
	/// shows at least level 1. Both branches use the same thresholds and must be kept in step.
	/// </summary>
	private void updateOnScreen() 
	{
		// Assumes an active state manager; there is no null check here.
		float fuel = StateManager.ActiveStateManager.FuelLeft;
		
		if (this.sprite != null) 
		{
			if (fuel > 0.80f ) 
				this.sprite.spriteName = SpriteFuel6;
			else if (fuel > 0.64f) 
				this.sprite.spriteName = SpriteFuel5;
			else if (fuel > 0.48f) 
				this.sprite.spriteName = SpriteFuel4;
			else if (fuel > 0.32f) 
				this.sprite.spriteName = SpriteFuel3;
			else if (fuel > 0.16f) 
				this.sprite.spriteName = SpriteFuel2;
			else if (fuel > 0) 
				this.sprite.spriteName = SpriteFuel1;
			else
				this.sprite.spriteName = SpriteFuel0;
		}
		else 
		{
			if (fuel > 0.80f ) 
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel6);
			else if (fuel > 0.64f)  
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel5);
			else if (fuel > 0.48f) 
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel4);
			else if (fuel > 0.32f) 
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel3);
			else if (fuel > 0.16f) 
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel2);
			else if (fuel > 0) 
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel1);
			else
				this.GetComponent<Renderer>().material.SetTexture ("_MainTex", Fuel0);
		}
	}
}
