// Stand-in for Torrivo.Web.UI.Dialog's DialogOutlet: the place where the DialogService's dialogs
// render; nothing shows one through it, so it stays empty.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Dialog;

public class DialogOutlet : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "dialog-outlet");
		builder.CloseElement();
	}
}
