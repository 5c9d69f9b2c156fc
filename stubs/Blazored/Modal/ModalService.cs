// Stand-in for Blazored.Modal.Services: IModalService, IModalReference and the service behind them.
using Blazored.Modal;
using Microsoft.AspNetCore.Components;

namespace Blazored.Modal.Services;

public interface IModalReference
{
	/// <summary>
	/// Completes when the modal closes, with the result it was closed with.
	/// </summary>
	Task<ModalResult> Result { get; }
}

public interface IModalService
{
	IModalReference Show<TComponent>(string title) where TComponent : IComponent;

	IModalReference Show<TComponent>(string title, ModalParameters parameters) where TComponent : IComponent;

	IModalReference Show<TComponent>(string title, ModalParameters parameters, ModalOptions options) where TComponent : IComponent;
}

/// <summary>
/// Keeps the open modals; CascadingBlazoredModal renders them and rerenders on Changed.
/// </summary>
internal class ModalService : IModalService
{
	internal List<ModalReference> Modals { get; } = new();

	internal event Action? Changed;

	public IModalReference Show<TComponent>(string title) where TComponent : IComponent
		=> Show<TComponent>(title, new ModalParameters(), new ModalOptions());

	public IModalReference Show<TComponent>(string title, ModalParameters parameters) where TComponent : IComponent
		=> Show<TComponent>(title, parameters, new ModalOptions());

	public IModalReference Show<TComponent>(string title, ModalParameters parameters, ModalOptions options) where TComponent : IComponent
	{
		var modal = new ModalReference(this, typeof(TComponent), title, parameters, options);
		Modals.Add(modal);
		Changed?.Invoke();
		return modal;
	}

	internal void Close(ModalReference modal, ModalResult result)
	{
		Modals.Remove(modal);
		modal.Completion.TrySetResult(result);
		Changed?.Invoke();
	}

	/// <summary>
	/// Closes every open modal, as when the page shown in one navigates away.
	/// </summary>
	internal void CloseAll()
	{
		foreach (var modal in Modals.ToList())
			Close(modal, new ModalResult());
	}
}

internal class ModalReference : IModalReference
{
	internal ModalReference(ModalService service, Type componentType, string title, ModalParameters parameters, ModalOptions options)
	{
		Service = service;
		ComponentType = componentType;
		Title = title;
		Parameters = parameters;
		Options = options;
	}

	internal ModalService Service { get; }
	internal Type ComponentType { get; }
	internal string Title { get; }
	internal ModalParameters Parameters { get; }
	internal ModalOptions Options { get; }

	// Continuations run later, not inside the click handler that closed the modal.
	internal TaskCompletionSource<ModalResult> Completion { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

	public Task<ModalResult> Result => Completion.Task;
}
