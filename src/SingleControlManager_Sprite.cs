/*
 * Fades the single Background sprite child to the alpha given to setAlpha; Awake caches the sprite
 * before calling base.Awake.
 */
using UnityEngine;

public class SingleControlManager_Sprite : SingleControlManager {
	UISprite backgroundWidget;

	private void RevealWidget(){
		backgroundWidget = this.transform.FindChild ("Background").GetComponent<UISprite> ();
	}

	protected override void Awake()
	{
		RevealWidget ();
		base.Awake ();
	}

	//Control aspect
	public override void setAlpha (float alpha) {
		Color white = new Color(1,1,1,alpha);
		
		backgroundWidget.color = white;
	}
}
