/*
 * Shows the target speed in whole knots, truncated; 10 m/s gives 19.
 */
using UnityEngine;

public class GUI_Target_Speed_Label : GUI_UpdateEvery_Label
{
	protected override void UpdateEvery() 
	{
		int Speed = (int)(StateManager.ActiveStateManager.TargetSpeed/0.514444f);
		label.text = Speed.ToString();
	}
}
