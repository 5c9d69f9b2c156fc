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
    [Microsoft.AspNetCore.Components.Inject]
    public required ModelPropertyDisplayProvider<TObject> ModelPropertyDisplayProvider { protected get; init; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "display-for");
        __builder.AddAttribute(1, "type", typeof(TObject).cssformat());

        __builder.AddAttribute(2, "default", true);
        __builder.AddAttribute(3, "torrivo-display-for-default");
        // Display Could be:
        // List (IEnumerable<object>), 
        // Custom Object (class)
        var ValueType = typeof(TObject);
        if (Value is null)
        {
            __builder.AddMarkupContent(4, "<span torrivo-display-for-default></span>");
        }
        else if(ValueType == typeof(string) || ValueType.IsValueType)
        {
            // Format: Hello World!
            __builder.OpenElement(5, "span");
            __builder.AddAttribute(6, "torrivo-display-for-default");
            __builder.AddContent(7, Value?.ToString());
            __builder.CloseElement();
        }
        else if (ValueType.IsAssignableTo(typeof(System.Collections.IEnumerable)))
        {
            // Format: - Hello World!
            //         - Hello World!
            //         - Hello World!
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "list-items");
            __builder.AddAttribute(10, "torrivo-display-for-default");
            foreach (var item in (System.Collections.IEnumerable)Value)
            {
                if (item is not null)
                {
                    // Build SummaryFor for this item
                    var summaryForList = typeof(SummaryFor<>).MakeGenericType(item.GetType());
                    Dictionary<string, object> parameters = new Dictionary<string, object> { { "Value", item } };
                    __builder.OpenComponent<DynamicComponent>(11);
                    __builder.AddComponentParameter(12, "Type", summaryForList);
                    __builder.AddComponentParameter(13, "Parameters", parameters);
                    __builder.CloseComponent();
                }
            }
            __builder.CloseElement();
        }
        else if (ValueType.IsClass)
        {
            var properties = ModelPropertyDisplayProvider.GetDisplayProperties();

            foreach (var property in properties)
            {
                __builder.OpenComponent<FormFieldForProperty>(14);
                __builder.AddComponentParameter(15, "Reciever", this);
                __builder.AddComponentParameter(16, "Owner", Value);
                __builder.AddComponentParameter(17, "Property", property);
                __builder.AddComponentParameter(18, "ReadOnly", true);
                __builder.CloseComponent();
            }
        }
        else
        {
            // Not sure how to handle
            __builder.OpenElement(19, "span");
            __builder.AddAttribute(20, "torrivo-display-for-default");
            __builder.AddContent(21, "Cannot render a default '");
            __builder.AddContent(22, "DisplayFor");
            __builder.AddContent(23, "' for '");
            __builder.AddContent(24, ValueType.Name);
            __builder.AddContent(25, "'");
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
