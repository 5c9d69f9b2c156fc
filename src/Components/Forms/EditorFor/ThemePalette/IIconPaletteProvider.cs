namespace Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;

/// <summary>
/// Supplies the icons that EditorForIcon offers.
/// </summary>
public interface IIconPaletteProvider
{
    Task<List<IconPaletteModel>> GetIconPalette();
}

public class IconPaletteModel
{
    public string Name { get; set; } = "";

    public List<string> SearchTerms { get; set; } = new();

    public string ClassName { get; set; } = "";
}
