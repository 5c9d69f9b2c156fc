namespace Torrivo.Web.UI.AutoPages.Config;

/// <summary>
/// Marks the configuration of one auto page.
/// </summary>
public interface IAutoPageConfig
{
}
