namespace Torrivo.Web.UI.AutoPages.ActionProviders;

/// <summary>
/// Marks the context that a set of UI actions is built for and run against.
/// </summary>
public interface IActionContext
{
}
