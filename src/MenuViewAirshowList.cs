/*
 * Airshow list view, using the inherited page-scrolling view behaviour unchanged.
 */
using UnityEngine;

public class MenuViewAirshowList : MenuViewPageScroll
{
	
}
