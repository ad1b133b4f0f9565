/*
 * Shows the level clock as mm:ss. In free flight it blanks the label and skips the base OnEnable.
 */
using UnityEngine;

public class GUI_CurrentTime_Label : GUI_UpdateEvery_Label
{

    protected override void OnEnable()
    {
        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FreeFlight)
        {
            label.text = string.Empty;
        }
        else
        {
            base.OnEnable();
        }
    }

   
    protected override void UpdateEvery()
    {

        float time = 0;

        // A positive time limit gives a countdown of the remaining time. Otherwise the elapsed
        // time is shown.
        if (Level.ActiveLevel.LevelAvailableTime > 0)
        {
            time = Level.ActiveLevel.LevelAvailableTime - Level.ActiveLevel.LevelTime;
        }
        else
        {
            time = Level.ActiveLevel.LevelTime;
        }


        // Example: 125.7 s gives 2 minutes and floor(5.7) = 5 seconds, shown as "02:05".
        int min = Mathf.FloorToInt(time / 60);
        int sec = Mathf.FloorToInt(time - min * 60);

        label.text = string.Format("{0:00}:{1:00}", min, sec);
    }
}
