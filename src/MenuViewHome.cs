using UnityEngine;

/// <summary>
/// The home screen; the game's own home view, MenuViewHomePAN, fills in its labels.
/// </summary>
public class MenuViewHome : MenuView
{
}
