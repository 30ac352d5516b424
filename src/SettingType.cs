/// <summary>
/// Setting codes with explicit values 0 to 7; NONE is 0.
/// </summary>
public enum SettingType
{
	NONE = 0,
	SET_ENTER_CHAR = 1,
	BGM = 2,
	FX = 3,
	SPEECH_WILL = 4,
	SPEECH_BATTLE = 5,
	LANGUAGE = 6,
    INIT_USER_DATA = 7
}
