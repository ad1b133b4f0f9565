/*
 * Back returns to the Home view; Exit quits the application.
 */
using UnityEngine;

public class MenuViewExit : MenuView
{
	public void Back()
	{
		MenuMaster.instance.LoadView("Home");
	}

	public void Exit()
	{
		Application.Quit();
	}
}
