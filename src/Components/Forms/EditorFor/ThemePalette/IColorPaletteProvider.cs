namespace Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;

/// <summary>
/// Supplies the colours that EditorForColor offers.
/// </summary>
public interface IColorPaletteProvider
{
    Task<List<ColorPaletteModel>> GetColorPalette();
}

public class ColorPaletteModel
{
    public string Name { get; set; } = "";

    public string WebCode { get; set; } = "";
}
