/// <summary>
/// Image sources for a popup, numbered 0 to 4 in declaration order.
/// </summary>
public enum PopupImageFormat
{
    SPRITE, //프리팹으로
    CHARACTER, //스프라이트 시트 이미지
    SKIN, //스프라이트 시트 이미지
    MAIL,
    MONSTER
}
