/*
 * Maps a PopupImageFormat and an object to display resources. SPRITE and MAIL give the object's
 * string form; CHARACTER, SKIN and MONSTER load GameDB textures, which needs a boxed int,
 * otherwise unboxing throws. Other formats give an empty string or null.
 */
using UnityEngine;

public static class PopupImageExtension
{
    public static string GetSpriteName(this PopupImageFormat format, object obj)
    {
        switch (format)
        {
            case PopupImageFormat.SPRITE:
            case PopupImageFormat.MAIL:
                return string.Format("{0}", obj);
            default:
                return string.Empty;
        }
        
    }

    public static Texture2D GetTexture(this PopupImageFormat format, object obj)
    {
        switch (format)
        {
            case PopupImageFormat.CHARACTER:
            case PopupImageFormat.SKIN:
                return GameDB.character.GetSkinTexture((int)obj);
            case PopupImageFormat.MONSTER:
                return GameDB.monster.GetFullTexture((int)obj);
            default:
                return null;
        }
    }
    
}
