using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Base for all field editors: binds Value through ValueChanged and ties the field to the cascaded
/// EditContext so CSS classes and validation follow it.
/// </summary>
public class EditorFor<TObject> : ComponentBase, IDisposable
{
    bool _hasInitializedParameters = false;

    protected FieldIdentifier? _fieldIdentifier;

    [CascadingParameter] private EditContext _cascadedEditContext { get; set; } = default!;

    EditContext _editContext;

    EventHandler<ValidationStateChangedEventArgs> _validationStateChanged;

    /// <summary>
    /// Gets the associated <see cref="EditContext"/>.
    /// </summary>
    protected EditContext EditContext => _editContext;

    /// <summary>
    /// The HTML element id used by the rendered input
    /// </summary>
    protected string _inputId;

    /// <summary>
    /// Gets or sets the identifier of the associated FormFIeld component. If any
    /// </summary>
    [CascadingParameter(Name = nameof(FormFieldId))] public string FormFieldId { get; set; }

    /// <summary>
    /// Gets or sets the label of the associated FormFIeld component. If any
    /// </summary>
    [CascadingParameter(Name = nameof(FormFieldLabel))] public string FormFieldLabel { get; set; }

    /// <summary>
    /// Defines the HTML element id of the resulting input
    /// </summary>
    [Parameter] public string Id { get; set; }

    /// <summary>
    /// Outdated component state, prefer in locking state
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>
    /// Outdated component state, prefer in styling on surrounding context
    /// </summary>
    [Parameter] public bool FilterField { get; set; }

    /// <summary>
    /// The value associated to the parent <see cref="EditContext"/>
    /// </summary>
    [Parameter] public TObject Value { get; set; }

    /// <summary>
    /// Changes on the field value will be captured here
    /// </summary>
    [Parameter] public EventCallback<TObject> ValueChanged { get; set; }

    /// <summary>
    /// Property access expression mainly used to create field identifiers based on component ancestor <see cref="EditContext"/> 
    /// </summary>
    [Parameter] public Expression<Func<TObject>> ValueExpression { get; set; }

    /// <summary>
    /// Associates this component with an <see cref="EditContext"/> instance.  
    /// The focus, validation state, and other form values will be committed under a unique object key
    /// which also acts as a unique field identifier within the EditContext.
    /// You should not set this and also use @bind- here. Setting this directly is mainly to allow you to profess arbitary form data to the form.
    /// All form data is handled under a single Edit Context through out an app session. 
    /// This is useful if you want to manage current editing state or progressive updates across multiple "forms"
    /// </summary>
    [Parameter] public FieldIdentifier? ValueIdentifier { get; set; }


    protected TObject CurrentValue
    {
        get => Value;

        set
        {
            // Writing an equal value is a no-op, so re-renders that write back the same value do
            // not raise ValueChanged or mark the field modified.
            if (!EqualityComparer<TObject>.Default.Equals(value, this.Value))
            {
                HandleValueChanged(value);
            }
        }
    }

    public override Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);

        // Setup runs once, on the first parameter set; later calls only copy parameters and check
        // that the cascaded EditContext is unchanged.
        if (!_hasInitializedParameters) // First time
        {
            // A field identifier comes from exactly one source, so supplying both ValueExpression
            // and ValueIdentifier is rejected rather than one silently winning.
            if (ValueExpression != null && ValueIdentifier != null)
            {
                throw new InvalidOperationException(
                    $"Cannot set both '{nameof(ValueIdentifier)}' and '{nameof(ValueExpression)}' in '{GetType().Name}' " +
                    $"If you're using '@bind-' syntax there is not need to set '{nameof(ValueIdentifier)}'");
            }

            // Shared defaults
            _fieldIdentifier = (ValueExpression is not null)
                ? FieldIdentifier.Create(ValueExpression)
                : ValueIdentifier;

            // An explicit Id wins over the enclosing form field's id, so a label's "for" only
            // matches when Id is left unset.
            _inputId = Id ?? FormFieldId;
            _editContext = _cascadedEditContext;

            // Without both a field identifier and an EditContext there is nothing to validate, so
            // no subscription is made and CssClass stays empty.
            if (_fieldIdentifier != null && _editContext != null)
            {
                // Subscribe to change events
                _validationStateChanged = (o, e) =>
                {
                    StateHasChanged();
                };
                _editContext.OnValidationStateChanged += _validationStateChanged;
            }

            _hasInitializedParameters = true;
        }
        else if (_cascadedEditContext != _editContext)
        {
            // The subscription above is bound to the first context, so a swapped context would
            // leave this editor listening to the old one.
            throw new InvalidOperationException($"{this.GetType()} does not support changing {nameof(EditContext)} dynamically.");
        }

        // For derived components, retain the usual lifecycle
        // with OnInit/OnParametersSet/etc.
        return base.SetParametersAsync(ParameterView.Empty);
    }

    protected virtual string CssClass
    {
        get
        {
            var fieldClass = string.Empty;
            if (EditContext is not null && _fieldIdentifier is not null)
            {
                fieldClass = EditContext.FieldCssClass(_fieldIdentifier.Value);
            }
            return fieldClass;
        }
    }

    /// <summary>
    /// Order matters: the local value, then the bound parent, then the EditContext, so validators
    /// triggered by the field change see the updated model.
    /// </summary>
    public virtual async Task HandleValueChanged(TObject value)
    {
        Value = value;
        await ValueChanged.InvokeAsync(Value);

        if (EditContext is not null && _fieldIdentifier is not null)
        {
            // Make sure parent context knows we have changed
            EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
        }
    }

    void IDisposable.Dispose()
    {
        if (_validationStateChanged is not null)
        {
            _editContext.OnValidationStateChanged -= _validationStateChanged;
        }
    }
}
