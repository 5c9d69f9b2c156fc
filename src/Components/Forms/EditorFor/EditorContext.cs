/*
 * Wraps one object in an EditContext that is created once at initialization and cascades it,
 * together with the render-fragment argument, to the child content. Field-changed,
 * validation-requested and validation-state events from that context are forwarded to the matching
 * callbacks. When no field-changed handler is bound, the change is pushed into Editor instead. The
 * Value reference must stay the same for the component's lifetime, and Dispose detaches the three
 * handlers attached in OnInitialized.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;


/// <summary>
/// Wrapper for EditContext, abstracts away a bit of the boilier plate for common handlings
/// </summary>
[Authorize]
public class EditorContext<TObject> : ComponentBase, IDisposable where TObject : class
{
    /// <summary>
    /// Used only as the fallback target for field changes when OnFieldChanged has no delegate.
    /// </summary>
    [Parameter] public EditorFor<TObject> Editor { get; set; }
    [Parameter] public EventCallback<FieldChangedEventArgs> OnFieldChanged { get; set; }
    [Parameter] public EventCallback<ValidationRequestedEventArgs> OnValidationRequested { get; set; }
    [Parameter] public EventCallback<ValidationStateChangedEventArgs> OnValidationStateChanged { get; set; }

    [Parameter] public required TObject Value { get; set; }
    [Parameter] public required RenderFragment<EditContext> ChildContent { get; set; }

    /// <summary>
    /// Holds the reference captured at initialization, so OnParametersSet can detect a swapped
    /// Value.
    /// </summary>
    private TObject _object = default!;
    private EditContext _objectEditContext = default!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<EditContext>>(0);
        builder.AddComponentParameter(1, "Value", _objectEditContext);
        // Children get the same context twice: as a cascaded EditContext and as the template
        // argument of ChildContent.
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)((childBuilder) => {
            childBuilder.AddContent(3, ChildContent(_objectEditContext));
        }
        ));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        _object = Value;
        // Created once here, before the first render, so BuildRenderTree never cascades a null
        // context.
        _objectEditContext = new EditContext(_object);

        _objectEditContext.OnFieldChanged += HandleOnFieldChanged;
        _objectEditContext.OnValidationStateChanged += HandleOnValidationStateChanged;
        _objectEditContext.OnValidationRequested += HandleOnValidationRequested;
    }

    private void HandleOnFieldChanged(object? sender, FieldChangedEventArgs args)
    {
        if (OnFieldChanged.HasDelegate)
        {
            // The returned task is not awaited, so the handler's work continues after this event
            // handler returns.
            OnFieldChanged.InvokeAsync(args);
        }
        else if (Editor is not null)
        {
            // If no explicit handler, handle updating editor directly
            Editor.HandleValueChanged(Value);
        }
    }

    private void HandleOnValidationRequested(object? sender, ValidationRequestedEventArgs args)
    {
        OnValidationRequested.InvokeAsync(args);
    }

    private void HandleOnValidationStateChanged(object? sender, ValidationStateChangedEventArgs args)
    {
        OnValidationStateChanged.InvokeAsync(args);
    }

    protected override void OnParametersSet()
    {
        // TObject is constrained to class, so this compares references: passing a new instance
        // with identical contents still throws.
        if (_object != Value)
        {
            throw new Exception("Updating Value reference during component lifecycle is not supported.");
        }
    }

    /// <summary>
    /// Returns the <see cref="EditContext"/> which was created around the data <see cref="Value"/>.
    /// </summary>
    public EditContext Context => _objectEditContext;
    /// <summary>
    /// Removes the same three handlers added in OnInitialized, so the context stops calling into
    /// this component after disposal.
    /// </summary>
    public void Dispose()
    {
        _objectEditContext.OnFieldChanged -= HandleOnFieldChanged;
        _objectEditContext.OnValidationStateChanged -= HandleOnValidationStateChanged;
        _objectEditContext.OnValidationRequested -= HandleOnValidationRequested;
    }
}
