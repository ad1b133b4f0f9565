/*
 * The text counterpart of the engine dials. A subclass reading is eased the same way and shown as
 * scale times the amount, truncated, in a gradient colour.
 */
using UnityEngine;

public class GUI_Engine_Label : GUI_UpdateEvery_Label
{

    public Gradient gradient;
    public int engineIndex = 0;
    public int scale = 321;

    private float currentAmount = 0;

    protected virtual float getTargetValue01()
    {
        return 0.0f;
    }

    protected override void OnEnable()
    {
        // The reading is snapped on enable so the label does not ease up from a stale value.
        currentAmount = getTargetValue01();
        setGraphics();

        base.OnEnable();
    }

    void Update()
    {
        float newAmount = getTargetValue01();

        if (currentAmount != newAmount)
        {
            currentAmount = Mathf.Lerp(currentAmount, newAmount, Time.deltaTime);

            if (Mathf.Abs(currentAmount - newAmount) < 0.01f)
            {
                currentAmount = newAmount;
            }

            setGraphics();

        }
    }

    void setGraphics()
    {
        label.color = gradient.Evaluate(currentAmount);
        // Example: scale 321 and amount 0.5 show "160".
        label.text = ((int)(scale * currentAmount)).ToString();
    }

}
