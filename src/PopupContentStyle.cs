/// <summary>
/// Popup body layouts; SIMPLE is 0 and later members count up, so ACHIEVEMENT is 6.
/// </summary>
public enum PopupContentStyle
{
	SIMPLE = 0,
	MAIL,
	TWOLAYOUT,
	CREATEROOM_OPTION,
    INPUT,
    PROMOTION,
    ACHIEVEMENT,
}
