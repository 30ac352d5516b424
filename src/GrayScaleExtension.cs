/*
 * Greys out a sprite or texture: the widget takes a grey tint and keeps its own colour to get
 * back when the grey is lifted.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class GrayScaleExtension
{
    class SavedColor { public Color color; }

    static readonly ConditionalWeakTable<UIWidget, SavedColor> grayed = new ConditionalWeakTable<UIWidget, SavedColor>();

    public static void GrayScale(this UIWidget widget, bool isGray)
    {
        SavedColor saved;
        bool isGrayed = grayed.TryGetValue(widget, out saved);
        if (isGray && !isGrayed)
        {
            grayed.Add(widget, new SavedColor { color = widget.color });
            widget.color = new Color(0.5f, 0.5f, 0.5f, widget.color.a);
        }
        else if (!isGray && isGrayed)
        {
            grayed.Remove(widget);
            widget.color = new Color(saved.color.r, saved.color.g, saved.color.b, widget.color.a);
        }
    }

    public static bool IsGrayScale(this UIWidget widget)
    {
        SavedColor saved;
        return grayed.TryGetValue(widget, out saved);
    }
}
