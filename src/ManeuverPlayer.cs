/*
 * Interpolates a Maneuver's samples at a given time, keeping currentPosition on the segment in
 * use. NextAt only moves it forward, suiting growing time; SeekAt restarts from the first sample
 * for jumps back.
 */
using UnityEngine;

public class ManeuverPlayer
{
    public enum LerpQuality
    {
        ForPlayer,
        ForOtherFlyObject
    }

    Maneuver maneuver;
    LerpQuality quality;
    PilotState[] recorded;

    public ManeuverPlayer(Maneuver _maneuver, LerpQuality _quality)
    {
        this.maneuver = _maneuver;
        this.quality = _quality;
        recorded = maneuver.recorded;
    }

    public float TotalTime
    {
        get
        {
            return recorded[recorded.Length - 1].time;
        }
    }

    public PilotState StateAtBegin()
    {
        return recorded[0];
    }

    public PilotState StateAtEnd()
    {
        return recorded[maneuver.recorded.Length - 1];
    }

    int currentPosition;

    public PilotState SeekAt(float time)
    {
        currentPosition = 0;
        // The cursor stops at Length - 2 so currentPosition + 1 stays valid; at least two samples
        // are needed.
        while (currentPosition < recorded.Length - 2 && time > recorded[currentPosition + 1].time)
        {
            currentPosition++;
        }
        return Current(time);
    }

    public PilotState NextAt(float time)
    {
        while (currentPosition < recorded.Length - 2 && time > recorded[currentPosition + 1].time)
        {
            currentPosition++;
        }
        return Current(time);
    }

    protected PilotState Current(float time)
    {
        // Example: samples at 0.0, 0.1, 0.2 and time 0.15 give cursor 1 and ratio 0.5; time past
        // the last sample gives a ratio above 1.
        float ratio = (time - recorded[currentPosition].time) / (recorded[currentPosition + 1].time - recorded[currentPosition].time);

        if (quality == LerpQuality.ForPlayer)
            return PilotState.Lerp(recorded[currentPosition], recorded[currentPosition + 1], ratio);
        else
            return PilotState.FastLerp(recorded[currentPosition], recorded[currentPosition + 1], ratio);
    }
}
