/*
 * Says where a popup is placed, such as up, down, centre or the mail position.
 */
namespace BlackSurvival.Model
{
    
    public enum PopupSubPosType
    {
        NONE = 0,
        UP = 1,
        DOWN = 2,
        CENTER = 3,
        CENTERLEFT = 4,
        MAIL = 5,
    }
    
}
