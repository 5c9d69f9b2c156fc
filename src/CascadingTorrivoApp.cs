/*
 * Wraps the app content in a dialog outlet and a cascading Blazored modal, and hands that content
 * the injected UIGlobalConfig through a templated child. Before the first render finishes, it runs
 * all injected initialization actions concurrently and waits for every one of them.
 */
using Torrivo.Common.Security;
using Torrivo.Web.Shared.Monitoring.Branding;
using Torrivo.Web.UI.Dialog;
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torrivo.Web.UI.Config;

namespace Torrivo.Web.UI;

[Authorize]
public class CascadingTorrivoApp : ComponentBase
{
	[Parameter]
	[EditorRequired]
	public RenderFragment<UIGlobalConfig> ChildContent { get; set; } = default!;

	[Inject]
	public required UIGlobalConfig Config { protected get; init; }

	[Inject]
	public IEnumerable<IAppInitializationAction>? InitializationActions { protected get; set; }

	protected override async Task OnInitializedAsync()
	{
		if (InitializationActions != null)
		{
			// All actions are started before any is awaited, so they run together. If any task
			// faults, the awaited Task.WhenAll rethrows and initialization fails.
			await Task.WhenAll(InitializationActions.Select(a => a.InitializeAsync()));
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// DialogOutlet is a sibling placed before the modal cascade, not inside it.
		builder.OpenComponent<DialogOutlet>(0);
		builder.CloseComponent();
		builder.AddMarkupContent(1, "\r\n");
		builder.OpenComponent<CascadingBlazoredModal>(2);
		// The child fragment is rebuilt whenever the modal's content renders, so ChildContent is
		// invoked again with the current Config.
		builder.AddAttribute(3, "ChildContent", (RenderFragment)((childBuilder) => {
			// The child receives the injected config, which TorrivoApp uses to choose between auth
			// and non-auth routing.
			childBuilder.AddContent(4, ChildContent.Invoke(this.Config));
		}
		));
		builder.CloseComponent();
	}
}
