namespace Torrivo.Web.UI.AutoPages.ActionProviders;

/// <summary>
/// Provides a sensible 'default' implementation of IActionProvider. Use as a base class or override to provide application specific interactions
/// through the UIAction mechanism.
/// </summary>
public class ActionProvider<TActionContext> : IActionProvider<TActionContext>
	where TActionContext : IActionContext
{
	/// <summary>
	/// Returns an empty list rather than null, so a provider that is not overridden renders no
	/// buttons.
	/// </summary>
	public virtual Task<List<UIAction<TActionContext>>> GetActions(TActionContext context)
	{
		return Task.FromResult(new List<UIAction<TActionContext>>());
	}
}
