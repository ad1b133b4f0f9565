/// <summary>
/// An engine text gauge showing the oil reading of engine engineIndex, unscaled.
/// </summary>
public class GUI_Engine_Oil_Label : GUI_Engine_Label
{
    protected override float getTargetValue01()
    {
        return Level.ActiveLevel.ActiveAircraft.goEngineManager[engineIndex].getCurrenOil();
    }

}
