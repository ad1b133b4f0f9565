/// <summary>
/// An engine text gauge for the temperature factor. On Start, its scale is replaced by the engine's
/// temperature scale, truncated to an integer.
/// </summary>
public class GUI_Engine_Temp_Label : GUI_Engine_Label
{
    void Start()
    {
        scale = (int)Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].getTempScale();
    }

    protected override float getTargetValue01()
    {
        return Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].getCurrentTempFactor();
    }

}
