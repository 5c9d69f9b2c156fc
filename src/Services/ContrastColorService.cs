/*
 * Chooses black or white text for a background colour, which is given either as a Color or as an
 * HTML colour string.
 */
using System.Drawing;

namespace Torrivo.Web.UI.Services;

public class ContrastColorService
{
    public string GetContrastTextColor(Color backgroundColor)
    {
        double luminance = (0.299 * backgroundColor.R + 0.587 * backgroundColor.G + 0.114 * backgroundColor.B) / 255;

        // Weighted brightness is in the range 0..1. Pure red (255,0,0) gives 0.299, so it gets
        // white text, and exactly 0.5 also gives white.
        Color value = luminance > 0.5
            ? Color.Black
            : Color.White;

        return ColorTranslator.ToHtml(value);
    }

    public string GetContrastTextColor(string backgroundColorHex)
    {
        var color = ColorTranslator.FromHtml(backgroundColorHex);

        return GetContrastTextColor(color);
    }
}
