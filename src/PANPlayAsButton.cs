/*
 * Tracks one button's availability and selection and keeps the sprite and label looks in step. A
 * click on an available button goes to the parent as a PlayAs message carrying this button.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class PANPlayAsButton : MonoBehaviour {
	
	public int pony;
	UISprite sprite;
	UILabel label;
	bool available, selected;
	
	void Awake() {
		sprite = GetComponent<UISprite>();
		label = GetComponentInChildren<UILabel>();
	}
	
	void OnClick()
	{
		if (available) {
            Debug.Log("PLAY AS CLICK");
            transform.parent.SendMessage("PlayAs", this);
		}
	}
	
	public bool IsAvailable() {
		return available;
	}
	
	public void SetAvailable(bool available) {
		this.available = available;		
		// Making a button unavailable also clears its selection and dims it to quarter alpha.
		// Making it available changes no visuals, so SetSelected must follow to restore full
		// alpha.
		if (!available) {
			selected = false;
			sprite.spriteName = "box3";
			sprite.color = Color.white;
			label.color = Color.white;
			sprite.alpha = 0.25f;
			label.alpha = 0.25f;
		}
	}
	
	public bool IsSelected() {
		return selected;
	}
	
	public void SetSelected(bool selected) {
		if (!available) {
			this.selected = false;
			return;
		}
		this.selected = selected;
		if (selected)
		{
			sprite.spriteName = "BOX_Sel";
			label.color = Color.green;
			sprite.alpha = 1f;
			label.alpha = 1f;
		}
		else
		{
			sprite.spriteName = "box3";
			label.color = Color.white;
			sprite.alpha = 1f;
			label.alpha = 1f;
		}
	}
	
}
