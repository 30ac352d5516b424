/// <summary>
/// Page sides; NONE is 0, so an unset value names no side.
/// </summary>
public enum PageType
{
	NONE,
	LEFT,
	RIGHT
}
