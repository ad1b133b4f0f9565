using UnityEngine;

/// <summary>
/// A mission flown with aerobatic figures.
/// </summary>
public class Level_Mission : Level_Replay
{
}
