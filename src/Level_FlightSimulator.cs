using UnityEngine;

/// <summary>
/// A flight-simulator mission: full controls, flown step by step from airport to airport.
/// </summary>
public class Level_FlightSimulator : Level_Replay
{
}
