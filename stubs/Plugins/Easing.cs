// Stand-in for the common Easing helper: easing curves over a 0..1 step.
using UnityEngine;

public enum EasingType { Step, Linear, Sine, Quadratic, Cubic, Quartic, Quintic }

public static class Easing
{
	public static float EaseIn(float linearStep, EasingType type)
	{
		linearStep = Mathf.Clamp01(linearStep);
		switch (type)
		{
			case EasingType.Step: return linearStep < 0.5f ? 0 : 1;
			case EasingType.Linear: return linearStep;
			case EasingType.Sine: return 1 - Mathf.Cos(linearStep * Mathf.PI / 2);
			case EasingType.Quadratic: return Mathf.Pow(linearStep, 2);
			case EasingType.Cubic: return Mathf.Pow(linearStep, 3);
			case EasingType.Quartic: return Mathf.Pow(linearStep, 4);
			default: return Mathf.Pow(linearStep, 5);
		}
	}
}
