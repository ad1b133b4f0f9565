/// <summary>
/// Where the aircraft is: in flight (0), on the ground, on a carrier deck, exploded, or crashed
/// into the ground.
/// </summary>
public enum eAereoState
{
	INVOLO = 0,
	ATERRA,
	INPONTE,
	ESPLOSO,
	COLLISIONETERRA
}
