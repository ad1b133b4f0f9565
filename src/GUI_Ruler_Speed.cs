/*
 * Feeds the ruler with speed in knots. Dividing by 0.514444 turns metres per second into knots,
 * for both the current speed and the target.
 */
using UnityEngine;

/// <summary>
/// Specialization for Ruler speed.
/// </summary>
public class GUI_Ruler_Speed : GUI_Ruler
{
		protected override float getValue ()
		{
			return StateManager.ActiveStateManager.Speed / 0.514444f;
		}

		protected override float getTargetValue() {
			return StateManager.ActiveStateManager.TargetSpeed/0.514444f;
		}
}
