/*
 * Forwards Restore to the store manager and Back to MenuMaster.
 */
using UnityEngine;

public class MenuViewContents : MenuView
{
	public void Restore()
	{
		Master.StoreManager.Restore();
	}

	public void Back()
	{
		MenuMaster.instance.Back();
	}
}
