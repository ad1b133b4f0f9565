/*
 * Shows altitude in feet as a whole number, in thousands, or as the last three digits. The text is
 * assigned only when it changes.
 */
using UnityEngine;

public class GUI_CurrentAltidute_Label : GUI_UpdateEvery_Label {

    public enum AltitudeMode { Total, Kilo, Kilo_Part }

    public AltitudeMode Mode;

    protected override void UpdateEvery()
    {
        int altitudeFeet = (int)(StateManager.ActiveStateManager.Altitude / 0.3048f);

        string newtext = string.Empty;
        if (Mode == AltitudeMode.Total)
        {
            newtext = altitudeFeet.ToString();
        }

        if (Mode == AltitudeMode.Kilo)
        {
            altitudeFeet = altitudeFeet / 1000;
            newtext = altitudeFeet.ToString();
        }

        // Example: 12345 ft shows "12" in Kilo and "345" in Kilo_Part. At 45 ft, Kilo_Part shows
        // "045".
        if (Mode == AltitudeMode.Kilo_Part)
        {
            altitudeFeet = altitudeFeet % 1000;
            newtext = altitudeFeet.ToString("000");
        }

        if (!newtext.Equals(label.text))
            label.text = newtext;
    }
}
