/*
 * Feeds the ruler with altitude in feet. The current value is truncated to whole feet, and the
 * target altitude is converted the same way but not truncated.
 */
using UnityEngine;

/// <summary>
/// Specialization for Altimeter ruler.
/// </summary>
public class GUI_Ruler_Alt : GUI_Ruler {
		protected override float getValue () {
			return (int)(StateManager.ActiveStateManager.Altitude/0.3048f);
		}

		protected override float getTargetValue () {
			return StateManager.ActiveStateManager.TargetAlt/0.3048f;
		}
}
