/// <summary>
/// The aircraft as the controls see it: on the ground, flying clean, or flying in landing
/// configuration (gear down and flaps out), which is when carrier landing guidance applies.
/// </summary>
public enum eAerealState
{
	ON_GROUND,
	FLYING,
	PARK
}
