using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Utilities;

/// <summary>
/// The returned delegates are bound to a receiver instance, so Blazor sees the receiver as the
/// event's target and routes the event through ReceiverBase rather than through the component that
/// declared the handler.
/// </summary>
public static class EventUtil
{
/*
* The Event callbacks here don't invoke the provided callback within a try, catch scope. The callback is called directly and
* an UnHandled exception will cause the blazor components life cycle to transition to a faulted state and the rendering to descontruct
* This can lead to the rendering of the page becoming broken (e.g. shared components on a page now failing to render)
* Source https://github.com/dotnet/aspnetcore/blob/main/src/Components/Blazor/src/Rendering/RendererSynchronizationContext.cs#L103
* Response https://github.com/dotnet/aspnetcore/issues/30179#issuecomment-1423819438
* Proposal: https://github.com/dotnet/aspnetcore/issues/18884
*/

/// <summary>
/// Use instead of ActionEventCallback to avoid full page rerenders
/// <p>match up with <c>Action</c> </p>
/// </summary>
/// <param name="callback"></param>
/// <returns></returns>

public static Action AsNonRenderingEventHandler(Action callback)
    => new SyncReceiver(callback).Invoke;
public static Action<TValue> AsNonRenderingEventHandler<TValue>(Action<TValue> callback)
    => new SyncReceiver<TValue>(callback).Invoke;
/// <summary>
/// Use instead of AsyncActionEventCallback to avoid full page rerenders
/// <p>match up with <c>Func<Task> </c> </p>
/// </summary>
/// <param name="callback"></param>
/// <returns></returns>
public static Func<Task> AsNonRenderingEventHandler(Func<Task> callback)
    => new AsyncReceiver(callback).Invoke;
/// <summary>
/// Use instead of AsyncActionEventCallback to avoid full page rerenders
/// <p>match up with <c>Func<TValue, Task></c> </p>
/// </summary>
/// <param name="callback"></param>
/// <returns></returns>
public static Func<TValue, Task> AsNonRenderingEventHandler<TValue>(Func<TValue, Task> callback)
    => new AsyncReceiver<TValue>(callback).Invoke;

/// <summary>
/// Each overload gets its own receiver, so a new instance is created on every call to
/// AsNonRenderingEventHandler.
/// </summary>
private record SyncReceiver : ReceiverBase
{
    private readonly Action _callback;

    public SyncReceiver(Action callback)
    {
        _callback = callback;
    }

    public Action callback
    {
        get => _callback;
        init => _callback = value;
    }

    public void Invoke()
        => callback();

    public void Deconstruct(out Action callback)
        => (callback) = (this.callback);
}
private record SyncReceiver<T> : ReceiverBase
{
    private readonly Action<T> _callback;

    public SyncReceiver(Action<T> callback)
    {
        _callback = callback;
    }
    public Action<T> callback
    {
        get => _callback;
        init => _callback = value;
    }

    public void Invoke(T arg)
        => callback(arg);

    public void Deconstruct(out Action<T> callback)
        => (callback) = (this.callback);
}
private record AsyncReceiver : ReceiverBase
{
    private readonly Func<Task> _callback;

    public AsyncReceiver(Func<Task> callback)
    {
        _callback = callback;
    }

    public Func<Task> callback
    {
        get => _callback;
        init => _callback = value;
    }

    public Task Invoke()
        => callback();

    public void Deconstruct(out Func<Task> callback)
        => (callback) = (this.callback);
}
private record AsyncReceiver<T> : ReceiverBase
{
    private readonly Func<T, Task> _callback;

    public AsyncReceiver(Func<T, Task> callback)
    {
        _callback = callback;
    }

    public Func<T, Task> callback
    {
        get => _callback;
        init => _callback = value;
    }

    public Task Invoke(T arg)
        => callback(arg);

    public void Deconstruct(out Func<T, Task> callback)
        => (callback) = (this.callback);
}

/// <summary>
/// Blazor dispatches an event to HandleEventAsync on the delegate's target when that target
/// implements IHandleEvent. The owning component's handler, which triggers a re-render after the
/// callback, is therefore bypassed.
/// </summary>
private record ReceiverBase : IHandleEvent
{
    /// <summary>
    /// No StateHasChanged follows the callback; a caller that needs the page to update must request
    /// it itself.
    /// </summary>
    public Task HandleEventAsync(EventCallbackWorkItem item, object arg)
        => item.InvokeAsync(arg);
}
}
