/// <summary>
/// Landing gear: up, down, or moving between the two. RETRACTED is the same position as UP.
/// </summary>
public enum eGearState
{
	UP = 0,
	DOWN,
	TOUP,
	TODOWN,
	RETRACTED = UP
}
