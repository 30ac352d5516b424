/// <summary>
/// Page layout styles; values follow declaration order, so Full is 0 and the default.
/// </summary>
public enum PageStyleType
{
	Full,
	OnlyContent,
	Image,
}
