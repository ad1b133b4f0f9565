/*
 * Shows the sky cycle's time as 24-hour HH:mm, or "--:--" when no sky instance exists.
 */
using System;
using UnityEngine;

public class GUI_CurrentUTCTime_Label : GUI_UpdateEvery_Label
{

    protected override void UpdateEvery()
    {

        if (TOD_Sky.Instance != null)
        {
            label.text = string.Format("{0:HH:mm}", TOD_Sky.Instance.Cycle.DateTime);
        }
        else
        {
            label.text = "--:--";
        }
    }

}
