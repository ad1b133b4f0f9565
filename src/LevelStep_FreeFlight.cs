using UnityEngine;

/// <summary>
/// Free flight: shows its message and never completes.
/// </summary>
public class LevelStep_FreeFlight : LevelStep
{
}
