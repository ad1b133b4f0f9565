/// <summary>
/// The aircraft as the controls see it: on the ground or with take-off flaps, where the gear may
/// move; flying clean; or with full landing flaps, which is when carrier landing guidance applies.
/// </summary>
public enum eAerealState
{
	ON_GROUND,
	FLYING,
	PARK
}
