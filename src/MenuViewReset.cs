/// <summary>
/// Reset clears saved preferences, deletes all custom aerobatic figures and returns to Settings,
/// while Back returns unchanged.
/// </summary>
public class MenuViewReset : MenuView
{
    public void Back()
    {
        MenuMaster.instance.LoadView("Settings");
    }

    public void Reset()
    {
        Master.ResetPrefs();
        CustomAerobaticFigureManager.GetInstance().DeleteAllCustomAerobaticFigures();
        MenuMaster.instance.LoadView("Settings");
    }
}
