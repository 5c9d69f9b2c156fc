// Stand-in for Torrivo.Web.UI.Interop.Services.BaseJsInteropService: a service over one JS module,
// imported from JsFilename on first use. IJSRuntime comes by property injection.
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.Interop.Services;

public abstract class BaseJsInteropService
{
	[Torrivo.DependencyInjection.Inject]
	public required IJSRuntime JSRuntime { protected get; init; }

	/// <summary>
	/// Path of the module, passed as it is to the JavaScript "import" call.
	/// </summary>
	protected abstract string JsFilename { get; }

	/// <summary>
	/// Set by LoadModule.
	/// </summary>
	protected IJSObjectReference module = null!;

	protected async Task LoadModule()
	{
		module ??= await JSRuntime.InvokeAsync<IJSObjectReference>("import", JsFilename);
	}
}
