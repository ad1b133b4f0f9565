/// <summary>
/// The store the game was built for.
/// </summary>
public enum eMarket
{
	APPLE,
	GOOGLE,
	AMAZON,
	MAC
}
