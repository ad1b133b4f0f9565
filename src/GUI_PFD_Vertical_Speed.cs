/*
 * Moves a vertical-speed pointer along a scale and tints it when the value goes past the top of
 * the scale. The speed is turned into feet per minute, divided by scale and smoothed with a lerp.
 * It is then mapped through curve to a share of extension above or below startPosition.
 */
using UnityEngine;

public class GUI_PFD_Vertical_Speed : MonoBehaviour
{
	public float startPosition = -92f;
	public float extension = 54f;
	public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);

	public Color normalColor = Color.red;
	public Color outOfScaleColor = Color.yellow;
	public float scale = 100f;

	private bool currentOutOfScale;
	private float currentVelocity;

	private UIWidget widget;

	void Awake() 
	{
		widget = GetComponent<UIWidget>();
		widget.color = normalColor;

		currentOutOfScale = false;
		currentVelocity = 0f;
	}

	void OnEnable()
	{
		// Seeded on enable so the pointer does not sweep in from zero.
		currentVelocity = StateManager.ActiveStateManager.VerticalSpeed / 0.3048f * 60f / scale;
	}

	void Update() 
	{
		// Metres per second become feet per minute and are then divided by scale: 0.508 m/s is 100
		// ft/min, which gives 1.0 at a scale of 100.
		float velocity = StateManager.ActiveStateManager.VerticalSpeed / 0.3048f * 60f / scale;

		// Each frame moves the value by Time.deltaTime of the remaining gap, which gives a lag
		// that does not depend on the frame rate.
		currentVelocity = Mathf.Lerp(currentVelocity, velocity, Time.deltaTime);

		float curveValue = Mathf.Abs(currentVelocity);

		float spos = curve.Evaluate(curveValue);

		Vector3 localPosition = transform.localPosition;
		// With the default linear curve, 0.5 gives -92+54*0.5 = -65, and -0.5 gives -119.
		localPosition.y = startPosition + extension * spos * Mathf.Sign(currentVelocity);
		transform.localPosition = localPosition;

		// Out of scale means a magnitude above 1; the color is set only when this changes.
		bool shouldNotify = curveValue > 1f;
		if (shouldNotify != currentOutOfScale) 
		{
			currentOutOfScale = shouldNotify;
			widget.color = currentOutOfScale ? outOfScaleColor : normalColor;
		}
	}
}
