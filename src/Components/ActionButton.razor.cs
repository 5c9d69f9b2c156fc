/*
 * Wraps a click callback so that clicks arriving while an earlier one is still running are
 * ignored, and re-renders when that busy state begins.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components;

[Authorize]
public partial class ActionButton : ComponentBase
{
	[Parameter(CaptureUnmatchedValues = true)]
	public Dictionary<string, object> InputAttributes { get; set; }

	[Parameter]
	public RenderFragment ChildContent { get; set; }

	[Parameter]
	public EventCallback OnClick { get; set; }

	[Parameter]
	public bool OnClickStopPropagation { get; set; }

	private bool _performingAction;
	

	private async Task HandleOnClick()
	{
		// Clicks that arrive while OnClick is still awaited are dropped. The finally block clears
		// the flag even when the callback throws, so the button cannot stay locked.
		if (_performingAction == false)
		{
			_performingAction = true;
			StateHasChanged();

			try
			{
				await OnClick.InvokeAsync();
			}
			finally
			{
				_performingAction = false;
			}
		}
	}
}
