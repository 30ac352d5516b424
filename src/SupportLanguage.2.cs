/// <summary>
/// Languages numbered from 1; no member is 0, so default(SupportLanguage) has no name.
/// </summary>
public enum SupportLanguage
{
	Korean = 1,
	English = 2,
	Japanese = 3
}
