/*
 * Shows the navigation distance in nautical miles with one decimal; 1852 m gives "1.0".
 */
using UnityEngine;

public class GUI_Target_Distance_Label : GUI_UpdateEvery_Label
{
	protected override void UpdateEvery() 
	{
		label.text = string.Format("{0:0.0}", (RW_NavigationManager.instance.NavigationState.Distance/1852f));
	}
}
