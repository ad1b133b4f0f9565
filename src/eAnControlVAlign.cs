/// <summary>
/// Where an AnElement sits up and down its parent.
/// </summary>
public enum eAnControlVAlign
{
	CENTER,
	TOP,
	BOTTOM
}
