/*
 * Shows the target altitude in whole feet, truncated; 1000 m gives 3280.
 */
using UnityEngine;

public class GUI_Target_Altidute_Label : GUI_UpdateEvery_Label
{
	protected override void UpdateEvery() 
	{
		int Altitude = (int)(StateManager.ActiveStateManager.TargetAlt/0.3048f);
		label.text = Altitude.ToString();
	}
}
