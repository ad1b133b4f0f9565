using UnityEngine;

/// <summary>
/// Makes a widget pop: it swells to a third bigger and back in a quarter of a second.
/// </summary>
public static class NGUIPop
{
	public static void MakePop(UIWidget widget)
	{
		TweenScale pop = widget.GetComponent<TweenScale>();
		if (pop == null)
			pop = widget.gameObject.AddComponent<TweenScale>();
		pop.from = Vector3.one * 1.33f;
		pop.to = Vector3.one;
		pop.duration = 0.25f;
		pop.ResetToBeginning();
		pop.PlayForward();
	}
}
