/*
 * Label variant of the timed updater, which caches its UILabel for subclasses. Awake runs before
 * OnEnable, so the label is set before the first immediate update.
 */
using UnityEngine;

public class GUI_UpdateEvery_Label : GUI_UpdateEvery
{
	protected UILabel label;
	
	private void Awake() 
	{
		label = GetComponent<UILabel>();
	}
}
