using UnityEngine;

/// <summary>
/// A menu screen under MenuMaster. The view's GameObject is active only while it is the open view;
/// Main is the root of its 3D content, shown with it.
/// </summary>
public class MenuView : MonoBehaviour
{
	public GameObject Main;

	// True until the first InitView has run; subclasses read it before calling base.InitView.
	protected bool firsttime = true;

	public virtual void InitView()
	{
		if (Main != null)
			Main.SetActive(true);
		firsttime = false;
	}

	public virtual void Back()
	{
		MenuMaster.instance.Back();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		if (Main != null)
			Main.SetActive(false);
	}
}
