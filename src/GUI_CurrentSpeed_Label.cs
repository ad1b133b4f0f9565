/*
 * Shows speed in knots, truncated toward zero, and rewrites the label only when the text changes.
 */
using UnityEngine;

public class GUI_CurrentSpeed_Label : GUI_UpdateEvery_Label
{

    protected override void UpdateEvery()
    {
        int speed = (int)(StateManager.ActiveStateManager.Speed / 0.514444f);

        string newtext = speed.ToString();
        if (!newtext.Equals(label.text))
            label.text = newtext;
    }

}
