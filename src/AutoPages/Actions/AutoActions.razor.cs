/*
 * Asks the injected IActionProvider for the actions that fit a context and renders each one
 * through AutoAction. The context is fixed before each parameter pass, and actions are fetched
 * once on initialisation. After that they change only when RefreshActions is called.
 */
using Torrivo.Web.UI.AutoPages.ActionProviders;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.Actions;

[Authorize]
public class AutoActions<TActionContext> : ComponentBase
	where TActionContext : IActionContext
{
	/// <summary>
	/// Provides the actions to be displayed.
	/// </summary>
	[Inject]
	public IActionProvider<TActionContext> ActionProvider { get; set; } = null!;
	protected TActionContext? _actionContext;
	protected List<UIAction<TActionContext>>? Actions { get; set; } = null!;
	
	[Parameter]
	public TActionContext? ActionContext { get; set; }
	[Parameter]
	public bool IconOnly { get; set; } = false;
	[Parameter]
	public bool FocusPrimaryAction { get; set; } = false;
	
	/// <inheritdoc />
	public override Task SetParametersAsync(ParameterView parameters)
	{
		// SetActionContext reads the bound parameters, so they must be assigned before it runs.
		parameters.SetParameterProperties(this); // Ensure we complete parameter binding first, so we can create the ActionContext correctly
		
		SetActionContext();
		if (_actionContext is null) throw new Exception("_actionContext must not be null after SetActionContext has run.");
		
		// Passing an empty view still runs the base lifecycle, including initialisation on the
		// first call, without binding the parameters again.
		return base.SetParametersAsync(ParameterView.Empty); // Skip setting the properties again, since we just did that already
	}

	protected override async Task OnInitializedAsync()
	{
		await RefreshActions();
	}

	protected virtual void SetActionContext()
	{
		// Subclasses override this to build a context from their own parameters. The default
		// requires one to be passed in.
		_actionContext = ActionContext ?? throw new Exception("ActionContext must be provided");
	}
	
	/// <summary>
	/// Public so callers can fetch the actions again, for example after the context's state
	/// changes.
	/// </summary>
	public async Task RefreshActions()
	{
		Actions = await ActionProvider.GetActions(_actionContext);
	}

	protected virtual string CssClass() => "";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "auto-actions");
		builder.AddAttribute(1, "class", CssClass());
		builder.AddAttribute(2, "torrivo-auto-actions");
		// Actions is null until the first fetch completes, so the container first renders empty.
		foreach (var action in Actions ?? new List<UIAction<TActionContext>>())
		{
			builder.OpenComponent<AutoAction<TActionContext>>(3);
			builder.AddComponentParameter(4, "Action", action);
			builder.AddComponentParameter(5, "Context", _actionContext);
			// Only primary actions can take focus, and only when the caller asks for it.
			builder.AddComponentParameter(6, "Focus", action.IsPrimaryAction && FocusPrimaryAction);
			builder.AddComponentParameter(7, "IconOnly", IconOnly);
			// Keying by the action instance lets Blazor keep each AutoAction component matched to
			// the same action object across re-renders.
			builder.SetKey(action);
			builder.CloseComponent();
		}
		builder.CloseElement();
	}
}
