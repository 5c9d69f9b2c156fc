/*
 * Links a nested EditContext for one property to the EditContext of its owning object. Field
 * changes and validation-state changes in the nested context are forwarded to the outer one. When
 * the outer form requests validation, the nested context is validated too, and its messages are
 * stored against the property's field. Dispose unhooks the three event handlers.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.Services;

public class PropertyEditContextHelper<TProperty> : IDisposable
{
    private readonly EditContext _objectEditContext;
    private readonly EditContext _propertyEditContext;
    private readonly ValidationMessageStore _validationMessageStore;
    /// <summary>
    /// Without a property expression this stays null. Field changes are then not forwarded and
    /// failed validation adds no messages, although validation-state changes are still forwarded.
    /// </summary>
    private readonly FieldIdentifier? _propertyIdentifier;

    public PropertyEditContextHelper(EditContext objectEditContext, EditContext propertyEditContext, Expression<Func<TProperty>>? propertyExpression = null)
    {
        _objectEditContext = objectEditContext;
        _propertyEditContext = propertyEditContext;

        propertyEditContext.OnFieldChanged += PropertyFieldChanged;
        propertyEditContext.OnValidationStateChanged += PropertyValidationStateChanged;
        objectEditContext.OnValidationRequested += ObjectValidationRequested;

        if (propertyExpression != null)
        {
            _propertyIdentifier = FieldIdentifier.Create(propertyExpression);
        }
        _validationMessageStore = new ValidationMessageStore(objectEditContext);
    }

    private void PropertyFieldChanged(object? sender, FieldChangedEventArgs args)
    {
        if (_propertyIdentifier.HasValue)
        {
            _objectEditContext.NotifyFieldChanged(_propertyIdentifier.Value);
        }
    }
    private void PropertyValidationStateChanged(object? sender, ValidationStateChangedEventArgs args)
    {
        _objectEditContext.NotifyValidationStateChanged();
    }

    private void ObjectValidationRequested(object? sender, ValidationRequestedEventArgs args)
    {
        // Clearing first removes the previous run's messages, so a property that now passes shows
        // no stale errors.
        _validationMessageStore.Clear();
        if (!_propertyEditContext.Validate() && _propertyIdentifier.HasValue)
        {
            _validationMessageStore.Add(_propertyIdentifier.Value, _propertyEditContext.GetValidationMessages());
        }
    }

    public void Dispose()
    {
        _propertyEditContext.OnFieldChanged -= PropertyFieldChanged;
        _propertyEditContext.OnValidationStateChanged -= PropertyValidationStateChanged;
        _objectEditContext.OnValidationRequested -= ObjectValidationRequested;
    }
}
