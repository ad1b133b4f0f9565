/// <summary>
/// Which of the screen's sides an AnElement's size follows.
/// </summary>
public enum eAnControlScaleType
{
	SCALEBYHEIGHT,
	SCALEBYWIDTH
}
