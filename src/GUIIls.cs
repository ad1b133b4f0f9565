using UnityEngine;

/// <summary>
/// Mirrors the state manager's ILSState (0 to 3) onto one of four radar images. It polls every 0.4
/// s and swaps the image only when the value changes. It uses a UISprite when present, and
/// otherwise the renderer material's main texture.
/// </summary>
public class GUIIls : MonoBehaviour {
	
	public Texture2D ILS0;
	public Texture2D ILS1;
	public Texture2D ILS2;
	public Texture2D ILS3;

	public string SpriteILS0 = "RADAR_0";	
	public string SpriteILS1 = "RADAR_1";
	public string SpriteILS2 = "RADAR_2";
	public string SpriteILS3 = "RADAR_3";

	/// <summary>
	/// Cached copy of the last ILSState applied, so the image is not reassigned on every poll.
	/// </summary>
	private int ilsState;
	private UISprite sprite;

	void Awake()
	{
		this.sprite = this.GetComponent<UISprite>();
	}
	
	void OnEnable () 
	{
		// Reset to 0 on enable. If ILSState is already 0, nothing is assigned until it changes.
		ilsState = 0;
		InvokeRepeating("updateGUI", 0.0f, 0.4f);	
	}

	void OnDisable () 
	{
		CancelInvoke ("updateGUI");	
	}
	
	private void updateGUI()
	{
		if (this.sprite != null) 
		{

			// A value outside 0 to 3 is still stored, but no case matches, so the image stays as
			// it was.
			if (StateManager.ActiveStateManager.ILSState != ilsState) 
			{
				ilsState = StateManager.ActiveStateManager.ILSState;
				switch (ilsState) 
				{
					case 0:
						this.sprite.spriteName = SpriteILS0;
						break;
					case 1:
						this.sprite.spriteName = SpriteILS1;
						break;
					case 2:
						this.sprite.spriteName = SpriteILS2;
						break;
					case 3:
						this.sprite.spriteName = SpriteILS3;
						break;
				}
			}
		}
		else
		{
			if (StateManager.ActiveStateManager.ILSState != ilsState) 
			{
				ilsState = StateManager.ActiveStateManager.ILSState;
				switch (ilsState) 
				{
					case 0:
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", ILS0);
						break;
					case 1:
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", ILS1);
						break;
					case 2:
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", ILS2);
						break;
					case 3:
						this.GetComponent<Renderer>().material.SetTexture ("_MainTex", ILS3);
						break;
				}
			}
		}
	}
}
