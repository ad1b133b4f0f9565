/*
 * Sums up a group of buttons into one medal. UpdateMedal marks the medal available if any button
 * is available and selected if any is selected, then tints the sprite and background to match.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class PANPlayAsMedalScript : MonoBehaviour {
	
	public PANPlayAsButton[] buttons;
	public UISprite background;
	UISprite sprite;
	bool available, selected;
	
	void Awake() {
		sprite = GetComponent<UISprite>();
	}
	
	bool IsAvailable() {
		return available;
	}
	
	void SetAvailable(bool available) {
		this.available = available;		
		if (!available) {
			sprite.color = Color.white;
			sprite.alpha = 0.25f;
			background.color = Color.white;
		}
	}
	
	bool IsSelected() {
		return selected;
	}
	
	void SetSelected(bool selected) {
		if (!available) {
			selected = false;
			return;
		}
		// When selected, the sprite turns green on a bluish background; otherwise both turn white,
		// at full alpha either way.
		if (selected)
		{
			sprite.color = Color.green;
			sprite.alpha = 1f;
			background.color = new Color(0.5f,0.65f,0.75f,1);
		}
		else
		{
			sprite.color =  Color.white;
			sprite.alpha = 1f;
			background.color = Color.white;
		}
	}
	
	public void UpdateMedal() {
		bool availableTemp = false;
		bool selectedTemp = false;
		
		// With an empty array both flags stay false, so the medal is shown dimmed.
		for (int i = 0; i < buttons.Length; ++i) {
			availableTemp |= buttons[i].IsAvailable();
			selectedTemp |= buttons[i].IsSelected();
		}
		
		SetAvailable(availableTemp);
		SetSelected(selectedTemp);						
	}
}
