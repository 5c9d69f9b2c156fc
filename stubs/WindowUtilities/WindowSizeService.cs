// Stand-in for Torrivo.Web.UI.WindowUtilities: WindowSizeService, WindowResizeEventArgs and the
// AddTorrivoWindowSizeService registration. The browser's resize event reaches .NET through
// wwwroot/Torrivo/lib/WindowUtilities/window-size.js.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.WindowUtilities;

public class WindowResizeEventArgs : EventArgs
{
}

public class WindowSizeService
{
	private const string ModulePath = "./Torrivo/lib/WindowUtilities/window-size.js";

	private readonly IJSRuntime _jsRuntime;
	private IJSObjectReference? _module;
	private DotNetObjectReference<WindowSizeService>? _selfReference;
	// The browser listener, as returned by the module's addResizeListener.
	private IJSObjectReference? _listener;
	private event EventHandler<WindowResizeEventArgs>? Resized;

	public WindowSizeService(IJSRuntime jsRuntime)
	{
		_jsRuntime = jsRuntime;
	}

	/// <summary>
	/// The browser listener is added with the first handler.
	/// </summary>
	public async Task AddResizeEventHandler(EventHandler<WindowResizeEventArgs> handler)
	{
		Resized += handler;
		if (_selfReference != null)
			return;
		_selfReference = DotNetObjectReference.Create(this);
		_module ??= await _jsRuntime.InvokeAsync<IJSObjectReference>("import", ModulePath);
		_listener = await _module.InvokeAsync<IJSObjectReference>("addResizeListener", _selfReference);
	}

	/// <summary>
	/// The browser listener is removed with the last handler; that call is not awaited.
	/// </summary>
	public void RemoveResizeEventHandler(EventHandler<WindowResizeEventArgs> handler)
	{
		Resized -= handler;
		if (Resized != null || _listener == null)
			return;
		var listener = _listener;
		var selfReference = _selfReference!;
		_listener = null;
		_selfReference = null;
		_ = RemoveListener(listener, selfReference);
	}

	private static async Task RemoveListener(IJSObjectReference listener, DotNetObjectReference<WindowSizeService> selfReference)
	{
		await listener.InvokeVoidAsync("remove");
		await listener.DisposeAsync();
		selfReference.Dispose();
	}

	[JSInvokable]
	public void OnWindowResize() => Resized?.Invoke(this, new WindowResizeEventArgs());
}

public static class WindowSizeServiceCollectionExtensions
{
	public static IServiceCollection AddTorrivoWindowSizeService(this IServiceCollection services)
		=> services.AddScoped<WindowSizeService>();
}
