/*
 * Its only action, Home, returns to the "Settings" view.
 */
using UnityEngine;

public class MenuViewKeys : MenuView
{
    public void Home()
    {
        MenuMaster.instance.LoadView("Settings");
    }
}
