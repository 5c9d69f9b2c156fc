namespace Torrivo.Web.UI.Utilities;

/// <summary>
/// File name endings of the image types that browsers show.
/// </summary>
public static class ImageFileExtensions
{
    public static readonly List<string> CommonTypes = [".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp", ".svg"];
}
