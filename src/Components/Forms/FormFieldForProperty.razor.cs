/*
 * Builds a FormFieldFor<T> for one property of an owner object, with T chosen at runtime from the
 * property's type and rendered through DynamicComponent. SetParametersAsync assigns parameters by
 * hand and fills a fresh dictionary. The label and description come from the metadata provider, or
 * else from the property's display and description strings. Unless ReadOnly is set, it also adds a
 * ValueChanged callback that writes the new value back to the owner through reflection and then
 * raises OnChanged. BuildRenderTree re-reads the property before each render.
 */
using Torrivo.Utilities;
using Torrivo.Web.UI.Components.Forms.Config;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms;

[Authorize]
public class FormFieldForProperty : ComponentBase
{
    [Inject]
    public required PropertyComponentMetadataProvider PropertyComponentMetadataProvider { protected get; init; }

    [Parameter, EditorRequired]
    public PropertyInfo Property { get; set; } = default!;
    [Parameter, EditorRequired]
    public object Owner { get; set; } = default!;
    [Parameter]
    public bool ReadOnly { get; set; } = default!;
    [Parameter]
    public bool Disabled { get; set; } = default!;
    [Parameter]
    public object? Reciever { get; set; }
    [Parameter]
    public EventCallback OnChanged { get; set; } = default;
    [Parameter]
    public bool FilterField { get; set; } = false;

    Type formFieldForType = default!;
    Dictionary<string, object?> formFieldForParameters = default!;

    public override Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        // DynamicComponent needs a closed type; for example, an int property gives
        // FormFieldFor<int>.
        formFieldForType = typeof(FormFieldFor<>).MakeGenericType(Property.PropertyType);
        var metadata = PropertyComponentMetadataProvider.GetPropertyComponentMetadata(Property);

        formFieldForParameters = new();
        // Metadata wins when it supplies a label; otherwise the property's display string is used.
        formFieldForParameters["Label"] = metadata?.Label ?? Property.GetDisplayString();
        formFieldForParameters["Description"] = metadata?.Description ?? Property?.GetDescriptionString();
        formFieldForParameters["Value"] = Property!.GetValue(Owner);
        // The identifier names the owner and property, so FormFieldFor can find the same property
        // and its metadata through its own lookup.
        formFieldForParameters["ValueIdentifier"] = new FieldIdentifier(Owner, Property.Name);
        formFieldForParameters["ReadOnly"] = ReadOnly;
        formFieldForParameters["Disabled"] = Disabled;
        formFieldForParameters["FilterField"] = FilterField;

        // The dictionary is rebuilt on every parameter set, so a read-only field carries no
        // ValueChanged entry from an earlier editable state.
        if (!this.ReadOnly)
        {
            // The generic factory produces an EventCallback<TProperty> that matches
            // FormFieldFor<TProperty>.ValueChanged, and the non-generic interface lets this code
            // call it without knowing TProperty at compile time.
            var bindEventCallbackFactory = (IPropertyBindEventCallbackFactory)Activator.CreateInstance(typeof(PropertyBindEventCallbackFactory<>).MakeGenericType(Property.PropertyType))! ?? throw new Exception();
            // The receiver is the component Blazor notifies after the callback runs; it is
            // Reciever when given, otherwise this component.
            formFieldForParameters["ValueChanged"] = bindEventCallbackFactory.CreateValueChangedEventCallback(Reciever ?? this, Owner, Property, OnChanged);
        }

        return base.SetParametersAsync(ParameterView.Empty);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A change re-renders this component without new parameters, so the value is read afresh.
        formFieldForParameters["Value"] = Property.GetValue(Owner);
        builder.OpenComponent<DynamicComponent>(0);
        builder.AddComponentParameter(1, "Type", formFieldForType);
        builder.AddComponentParameter(2, "Parameters", formFieldForParameters);
        builder.CloseComponent();
    }

    private interface IPropertyBindEventCallbackFactory
    {
        public object CreateValueChangedEventCallback(object reciever, object owningObject, PropertyInfo property, EventCallback? onChanged = null);
    }

    private class PropertyBindEventCallbackFactory<TProperty> : IPropertyBindEventCallbackFactory
    {
        public EventCallback<TProperty> CreateValueChangedEventCallback(object reciever, object owningObject, PropertyInfo property, EventCallback? onChanged = null)
        {
            return EventCallback.Factory.Create<TProperty>(reciever, async (TProperty propVal) =>
            {
                // The owner is updated before OnChanged runs, so the handler already sees the new
                // value.
                property.SetValue(owningObject, propVal);
                // A default OnChanged has no delegate, in which case only the property is set.
                if (onChanged?.HasDelegate ?? false)
                    await onChanged.Value.InvokeAsync();
            });
        }
        /// <summary>
        /// Returns the typed callback boxed as object so it can be stored in the parameter
        /// dictionary.
        /// </summary>
        object IPropertyBindEventCallbackFactory.CreateValueChangedEventCallback(object reciever, object owningObject, PropertyInfo property, EventCallback? onChanged)
        {
            return this.CreateValueChangedEventCallback(reciever, owningObject, property, onChanged);
        }
    }
}
