/*
 * Provides a Back action that hands navigation to MenuMaster.instance.Back.
 */
using UnityEngine;


public class MenuViewInfo : MenuView {

    public void Back()
    {
        MenuMaster.instance.Back();
    }
}
