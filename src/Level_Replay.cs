using UnityEngine;

/// <summary>
/// A level whose flight is recorded so that it can be watched again.
/// </summary>
public class Level_Replay : Level
{
}
