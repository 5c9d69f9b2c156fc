namespace Torrivo.Web.UI.AutoPages;

/// <summary>
/// Marks a page that is rendered by the auto page components.
/// </summary>
public interface IAutoPage
{
}
