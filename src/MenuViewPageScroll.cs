using UnityEngine;

/// <summary>
/// A view of pages that slide sideways. position is the slide in pages (-1 to 1; positive moves
/// towards the next page); a drag moves it, and on release it snaps to the nearer page. lateReference
/// is a widget whose x position is the width of a page.
/// </summary>
public class MenuViewPageScroll : MenuView
{
	protected int currentPanel;
	protected float position;
	protected float targetPosition;
	protected bool play;
	protected bool dragging;
	protected bool changingPage;
	public UIWidget lateReference;
	// Pages a second while snapping.
	public float snapSpeed = 4f;

	public override void InitView()
	{
		base.InitView();
		currentPanel = Mathf.Clamp(currentPanel, 0, Mathf.Max(0, numOfPanel() - 1));
		position = 0;
		play = false;
		SetupPanel(currentPanel);
		UpdateGraphicsPosition();
	}

	protected virtual void SetupPanel(int panel)
	{
	}

	protected virtual void UpdateGraphicsPosition()
	{
	}

	public virtual void OnBeforeChangePage()
	{
	}

	public virtual int numOfPanel()
	{
		return 1;
	}

	// NGUI's drag over the view: a drag to the left moves towards the next page.
	void OnDrag(Vector2 delta)
	{
		float width = lateReference != null && lateReference.transform.localPosition.x != 0 ? lateReference.transform.localPosition.x : Screen.width;
		dragging = true;
		play = false;
		position = Mathf.Clamp(position - delta.x / width, currentPanel > 0 ? -1 : 0, currentPanel < numOfPanel() - 1 ? 1 : 0);
	}

	void OnPress(bool pressed)
	{
		if (pressed || !dragging)
			return;
		dragging = false;
		targetPosition = position > 0.3f ? 1 : (position < -0.3f ? -1 : 0);
		play = true;
	}

	protected virtual void Update()
	{
		if (play && !dragging)
		{
			position = Mathf.MoveTowards(position, targetPosition, snapSpeed * Time.deltaTime);
			if (position == targetPosition)
			{
				if (targetPosition != 0)
				{
					OnBeforeChangePage();
					currentPanel += (int)targetPosition;
					position = 0;
					targetPosition = 0;
					SetupPanel(currentPanel);
				}
				// A page chosen by a button has slid in: it is set up as a dragged one is.
				else if (changingPage)
					SetupPanel(currentPanel);
				play = false;
				changingPage = false;
			}
		}
		UpdateGraphicsPosition();
	}
}
