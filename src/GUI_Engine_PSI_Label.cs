/// <summary>
/// An engine text gauge showing the PSI reading of engine engineIndex.
/// </summary>
public class GUI_Engine_PSI_Label : GUI_Engine_Label
{
    protected override float getTargetValue01()
    {
        return Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].getCurrentPSI();
    }

}
