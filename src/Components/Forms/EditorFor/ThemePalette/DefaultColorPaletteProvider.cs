/*
 * Supplies a fixed list of twelve named colours, each with a hex web code, for the colour editor.
 */
namespace Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;

/// <summary>
/// A fixed palette of common colours, for apps that register no palette of their own.
/// </summary>
public class DefaultColorPaletteProvider : IColorPaletteProvider
{
    /// <summary>
    /// Static, so the list is built once and shared by every instance.
    /// </summary>
    private static readonly List<ColorPaletteModel> _colors =
    [
        new() { Name = "Red", WebCode = "#e53935" },
        new() { Name = "Orange", WebCode = "#fb8c00" },
        new() { Name = "Yellow", WebCode = "#fdd835" },
        new() { Name = "Green", WebCode = "#43a047" },
        new() { Name = "Teal", WebCode = "#00897b" },
        new() { Name = "Blue", WebCode = "#1e88e5" },
        new() { Name = "Indigo", WebCode = "#3949ab" },
        new() { Name = "Purple", WebCode = "#8e24aa" },
        new() { Name = "Pink", WebCode = "#d81b60" },
        new() { Name = "Brown", WebCode = "#6d4c41" },
        new() { Name = "Grey", WebCode = "#757575" },
        new() { Name = "Black", WebCode = "#000000" },
    ];

    /// <summary>
    /// Every call returns the same list instance, so a caller that changes it changes the palette
    /// for all later callers.
    /// </summary>
    public Task<List<ColorPaletteModel>> GetColorPalette() => Task.FromResult(_colors);
}
