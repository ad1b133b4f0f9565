/// <summary>
/// Where an AnElement sits across its parent.
/// </summary>
public enum eAnControlAlign
{
	CENTER,
	LEFT,
	RIGHT
}
