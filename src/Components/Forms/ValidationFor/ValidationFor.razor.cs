/*
 * Shows the first validation message for a single EditContext field. On first initialization it
 * identifies the field from ValueExpression or ValueIdentifier and, when an EditContext is
 * cascaded, creates its own message store and subscribes to field and validation-state changes. A
 * validation-state change triggers a rerender, and a change to this field clears this component's
 * store for it. Dispose removes both subscriptions.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.ValidationFor;

[Authorize]
#pragma warning disable BL0006 // Do not use RenderTree types
public class ValidationFor<TValue> : ComponentBase, IDisposable
{
    private bool hasInitalized = false;
    private FieldIdentifier? _fieldIdentifier;
    private ValidationMessageStore _messageStore;

    [CascadingParameter]
    public EditContext EditContext { get; set; }

    [Parameter]
    public TValue Value { get; set; }

    [Parameter]
    public Expression<Func<TValue>> ValueExpression { get; set; }

    [Parameter]
    public EventCallback<TValue> ValueChanged { get; set; }

    [Parameter]
    public FieldIdentifier? ValueIdentifier { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing at all is rendered unless the field, the store and the EditContext are all set.
        if (_fieldIdentifier.HasValue
            && _messageStore != null
            && EditContext != null)
        {
            // GetValidationMessages gathers messages for the field from every message store on the
            // EditContext, not only this component's store. Only the first is displayed.
            List<string> validationMessages = EditContext.GetValidationMessages(_fieldIdentifier.Value).ToList();
            if (validationMessages.Any())
            {
                builder.OpenElement(0, "validation-for");
                builder.AddAttribute(1, "torrivo-validation-for");
                builder.OpenElement(2, "span");
                builder.AddAttribute(3, "torrivo-validation-for");
                builder.AddContent(4, validationMessages.First());
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }

    protected override void OnInitialized()
    {
        // Setup runs once, so a later change to ValueExpression or ValueIdentifier does not
        // re-identify the field or re-subscribe.
        if (!hasInitalized)
        {
            _fieldIdentifier = ValueExpression != null
                ? FieldIdentifier.Create(ValueExpression)
                : ValueIdentifier;

            if (_fieldIdentifier.HasValue && EditContext != null)
            {
                _messageStore = new ValidationMessageStore(EditContext);
                EditContext.OnFieldChanged += FieldChanged;
                EditContext.OnValidationStateChanged += HandleValidationStateChanged;
            }

            hasInitalized = true;
        }
    }

    /// <summary>
    /// Used to detect when the DataAnnotations fails to validate a field and provide an error message as needed. 
    /// </summary>
    private void HandleValidationStateChanged(object o, ValidationStateChangedEventArgs args)
    {
        if (EditContext != null 
            && _messageStore != null
            && _fieldIdentifier.HasValue)
        {
            this.StateHasChanged();
        }
    }

    private void FieldChanged(object o, FieldChangedEventArgs e)
    {
        var identifier = e.FieldIdentifier;

        // Equality compares the model and field name, so changes to other fields of the same model
        // are ignored.
        if (identifier.Equals(_fieldIdentifier)
            && _messageStore != null)
        {
            // Clear removes only messages held in this component's store; messages from other
            // stores remain.
            _messageStore.Clear(_fieldIdentifier.Value);
        }
    }

    public void Dispose()
    {
        // A non-null store is set only alongside the two subscriptions, so it marks that there is
        // something to unsubscribe.
        if (_messageStore != null)
        {
            EditContext.OnFieldChanged -= FieldChanged;
            EditContext.OnValidationStateChanged -= HandleValidationStateChanged;
        }
    }
#pragma warning restore BL0006 
}
