using System.Drawing;

namespace Torrivo.Web.UI.Components.Canvas
{
    public static class ColorExtensions
    {
        public static string ToHexString(this Color c)
        {
            // Opaque colours give #RRGGBB; any other alpha gives #RRGGBBAA, with alpha last as CSS
            // expects.
            if (c.A == 255) // Alpha is fully opaque
                return $"#{c.R:X2}{c.G:X2}{c.B:X2}";

            // Include alpha if transparency is needed
            return $"#{c.R:X2}{c.G:X2}{c.B:X2}{c.A:X2}";
        }

        public static string ToRgbString(this Color c)
        {
            if (c.A == 255) // Alpha is fully opaque
                return $"rgb({c.R}, {c.G}, {c.B})";

            // Include alpha for rgba
            float alpha = c.A / 255f;
            // Alpha is a 0..1 fraction with up to two decimals, e.g. A=128 gives 0.5.
            return FormattableString.Invariant($"rgba({c.R}, {c.G}, {c.B}, {alpha:0.##})");
        }
    }
}
