/*
 * Renders any value read-only and picks the layout from the declared type TObject, not from the
 * runtime type of Value. A null gives an empty span, and strings and value types give their
 * ToString text. Collections give one SummaryFor per non-null item, built through
 * DynamicComponent. Other classes give one read-only FormFieldForProperty per property from the
 * injected ModelPropertyDisplayProvider. Anything else, such as an interface type that is not
 * enumerable, falls through to an inline message naming the type.
 */
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.UI.Components.Forms.SummaryFor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

/// <summary>
/// General purpose module to show a well formatted result. Use when necessary
/// </summary>
[Authorize]
public class DisplayForDefault<TObject> : DisplayFor<TObject>
{
    /// <summary>
    /// Supplies the property list for the class branch; no other branch uses it.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    public required ModelPropertyDisplayProvider<TObject> ModelPropertyDisplayProvider { protected get; init; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "display-for");
        builder.AddAttribute(1, "type", typeof(TObject).cssformat());

        builder.AddAttribute(2, "default", true);
        builder.AddAttribute(3, "torrivo-display-for-default");
        // Display Could be:
        // List (IEnumerable<object>), 
        // Custom Object (class)
        var valueType = typeof(TObject);
        // Null is tested first so the later branches can cast and enumerate Value without a guard.
        if (Value is null)
        {
            builder.AddMarkupContent(4, "<span torrivo-display-for-default></span>");
        }
        else if(valueType == typeof(string) || valueType.IsValueType)
        {
            // Format: Hello World!
            builder.OpenElement(5, "span");
            // Strings are handled here, before the collection test below, because string is also
            // IEnumerable and would otherwise be listed one character at a time.
            builder.AddAttribute(6, "torrivo-display-for-default");
            builder.AddContent(7, Value?.ToString());
            builder.CloseElement();
        }
        else if (valueType.IsAssignableTo(typeof(System.Collections.IEnumerable)))
        {
            // Format: - Hello World!
            //         - Hello World!
            //         - Hello World!
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "list-items");
            builder.AddAttribute(10, "torrivo-display-for-default");
            // Elements are enumerated as object, so a List<int> still reaches here, boxed, and
            // each item gets a summary of its own runtime type.
            foreach (var item in (System.Collections.IEnumerable)Value)
            {
                // Null elements are skipped, so a list of three with one null shows two summaries.
                if (item is not null)
                {
                    // Build SummaryFor for this item
                    var summaryForType = typeof(SummaryFor<>).MakeGenericType(item.GetType());
                    // The SummaryFor type is closed over the item's runtime type, so an
                    // AddressModel held in a List<object> gets SummaryFor<AddressModel>. Mixed
                    // lists therefore render each item by its own type. DynamicComponent is used
                    // because that generic argument is only known at run time.
                    Dictionary<string, object> parameters = new Dictionary<string, object> { { "Value", item } };
                    builder.OpenComponent<DynamicComponent>(11);
                    builder.AddComponentParameter(12, "Type", summaryForType);
                    builder.AddComponentParameter(13, "Parameters", parameters);
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
        }
        else if (valueType.IsClass)
        {
            // For any other class, the provider decides which properties appear, and the loop
            // keeps the order it returns them in.
            var properties = ModelPropertyDisplayProvider.GetDisplayProperties();

            foreach (var property in properties)
            {
                builder.OpenComponent<FormFieldForProperty>(14);
                builder.AddComponentParameter(15, "Reciever", this);
                builder.AddComponentParameter(16, "Owner", Value);
                builder.AddComponentParameter(17, "Property", property);
                // Each field is bound to Value as its owner and forced read-only, since this is a
                // display component.
                builder.AddComponentParameter(18, "ReadOnly", true);
                builder.CloseComponent();
            }
        }
        else
        {
            // Not sure how to handle
            builder.OpenElement(19, "span");
            // Reached only when TObject is neither string, value type, enumerable nor class, for
            // example an interface that does not extend IEnumerable.
            builder.AddAttribute(20, "torrivo-display-for-default");
            builder.AddContent(21, "Cannot render a default '");
            builder.AddContent(22, "DisplayFor");
            builder.AddContent(23, "' for '");
            builder.AddContent(24, valueType.Name);
            builder.AddContent(25, "'");
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
