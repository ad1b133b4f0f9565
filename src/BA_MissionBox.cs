using UnityEngine;

/// <summary>
/// One mission card of the mission list: its play box's number and title and the stars earned in
/// the current control mode, lit while selected. Row cards pass their click to the list; the two
/// edge cards only show what comes next. A null play box leaves the card hidden.
/// </summary>
public class BA_MissionBox : MonoBehaviour
{
	public UISprite sfondo;
	public UITexture Figure;
	public UILabel title;
	public UISprite[] stars;
	public UISprite selection;

	public PlayBox playbox;
	MenuViewMissionBoxList owner;
	bool clickable;

	public bool isSelect
	{
		get { return selection.enabled; }
		set { selection.enabled = value; }
	}

	public void Setup(MenuViewMissionBoxList owner, PlayBox playbox, bool clickable)
	{
		this.owner = owner;
		this.playbox = playbox;
		this.clickable = clickable;
		gameObject.SetActive(playbox != null);
		if (playbox == null)
			return;
		title.text = playbox.NumberAndTitle;
		int earned = PlayerPrefs.GetInt(playbox.ID + "_STAR_MODE_" + Master.ControlMode, 0);
		for (int i = 0; i < stars.Length; i++)
			stars[i].alpha = i < earned ? 1f : 0.25f;
	}

	public void SetZOrder(int order)
	{
		sfondo.depth = order * 10;
		selection.depth = order * 10 + 1;
		title.depth = order * 10 + 2;
		foreach (UISprite star in stars)
			star.depth = order * 10 + 2;
	}

	void OnClick()
	{
		if (clickable)
			owner.MissionClick(this);
	}
}
