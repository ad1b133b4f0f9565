/*
 * Static helpers that show a large Handheld activity indicator and hide it again.
 */
using UnityEngine;

public class MenuUtils
{
	public static void StartActivityIndicator()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
	}
	
	public static void StopActivityIndicator()
	{
		Handheld.StopActivityIndicator();
	}
}
