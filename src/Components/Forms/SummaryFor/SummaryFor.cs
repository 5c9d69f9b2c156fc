/*
 * Summary components that render a read-only, one-line view of a value, each inside a custom
 * element whose attributes describe the kind of value. Each subclass fixes the value type and its
 * layout, and most show a "-" span when there is nothing to show. SummaryForDefault handles other
 * types. It walks enumerables and renders a SummaryFor closed over each element's runtime type
 * through DynamicComponent, and otherwise prints an entity's Name, its first property, or
 * ToString.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Tags;
using Torrivo.Web.UI.Services;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.SummaryFor;

/// <summary>
/// Base for every summary: it holds only the Value parameter, and each subclass supplies its own
/// BuildRenderTree.
/// </summary>
public class SummaryFor<TObject> : ComponentBase
{
    #region Parameters
    [Parameter]
    public TObject Value { get; set; }

    #endregion
}

[Authorize]
public class SummaryForCountry : SummaryFor<CountryModel>
{
    protected override void BuildRenderTree( RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for-country");
        // A null country renders "-". Otherwise the code is shown before the name, e.g. Code "FR"
        // and Name "France" give "(FR) France".
        if (Value == null)
        {
            builder.AddMarkupContent(1, "<span>-</span>");
        }
        else
        {
            builder.OpenElement(2, "span");
            builder.AddContent(3, "(");
            builder.AddContent(4, Value.Code);
            builder.AddContent(5, ") ");
            builder.AddContent(6, Value.Name);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

[Authorize]
public class SummaryForEnumList<TEnum> : SummaryFor<List<TEnum>> where TEnum : struct, Enum
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for");
        builder.AddAttribute(1, "type", "enum-list");
        builder.AddAttribute(2, "enum", typeof(TEnum).Name);
        // An empty list is treated like null and renders "-".
        if (Value == null || !Value.Any())
        {
            builder.AddMarkupContent(3, "<span>-</span>");
        }
        else
        {
            builder.OpenElement(4, "span");
            // Only the first item is written out, formatted by FormatCodeTokenForUi. For example,
            // a list of three enums shows the first one followed by an italic "+2".
            builder.AddContent(5, Value.First().ToString().FormatCodeTokenForUi());
            builder.CloseElement();
            if (Value.Count > 1)
            {
                builder.OpenElement(6, "span");
                builder.OpenElement(7, "i");
                builder.AddContent(8, "+");
                builder.AddContent(9, Value.Count - 1);
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }
}

[Authorize]
public class SummaryForRangeFilter<TRangeItem> : SummaryFor<RangeModel<TRangeItem>>
    where TRangeItem : struct
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for");
        builder.AddAttribute(1, "type", "range-filter");
        builder.AddAttribute(2, "range-item", typeof(TRangeItem).Name);
        // From and To are each optional and rendered independently. When both are null, the
        // element stays empty and no "-" is shown.
        if (Value?.From != null)
        {
            builder.OpenElement(3, "span");
            builder.AddContent(4, "From: ");
            builder.AddContent(5, Value.From.Value.ToString());
            builder.CloseElement();
        }
        if (Value?.To != null)
        {
            builder.OpenElement(6, "span");
            // The leading non-breaking space keeps a gap between "From: 5" and "To: 10" so the
            // whitespace is not collapsed.
            builder.AddContent(7, "\u00A0To: ");
            builder.AddContent(8, Value.To.Value.ToString());
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}

[Authorize]
public class SummaryForState : SummaryFor<StateModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for");
        builder.AddAttribute(1, "type", "state");
        // Same layout as the country summary: "-" for null, otherwise "(Code) Name".
        if (Value == null)
        {
            builder.AddMarkupContent(2, "<span>-</span>");
        }
        else
        {
            builder.OpenElement(3, "span");
            builder.AddContent(4, "(");
            builder.AddContent(5, Value.Code);
            builder.AddContent(6, ") ");
            builder.AddContent(7, Value.Name);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}

[Authorize]
public class SummaryForDateTime : SummaryFor<DateTime>
{
    [Parameter]
    public bool ShowDate { get; set; } = true;
    [Parameter]
    public bool ShowTime { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for");
        builder.AddAttribute(1, "type", "date-time");
        builder.AddAttribute(2, "with-time", ShowTime);
        builder.AddAttribute(3, "with-date", ShowDate);
        builder.AddAttribute(4, "torrivo-summary-for-date-time");
        // default(DateTime) counts as no value and leaves the element without any spans.
        if (Value != default)
        {
            if (ShowDate)
            {
                builder.OpenElement(5, "span");
                builder.AddAttribute(6, "class", "date");
                builder.AddAttribute(7, "torrivo-summary-for-date-time");
                // The short date and time strings follow the current culture's formats.
                builder.AddContent(8, Value.ToShortDateString());
                builder.CloseElement();
            }
            if (ShowTime)
            {
                builder.OpenElement(9, "span");
                builder.AddAttribute(10, "class", "time");
                builder.AddAttribute(11, "torrivo-summary-for-date-time");
                builder.AddContent(12, Value.ToShortTimeString());
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }
}

[Authorize]
public class SummaryForDefault<TObject> : SummaryFor<TObject>
{
    /// <summary>
    /// Static per closed generic type, so each TObject computes its Type once and shares it across
    /// instances.
    /// </summary>
    private static Type objectType = typeof(TObject);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for");
        builder.AddAttribute(1, "type", objectType.cssformat());
        builder.AddAttribute(2, "default", true);
        builder.AddAttribute(3, "torrivo-summary-for-default");
        // Strings are excluded because a string is also an IEnumerable of chars. A null Value also
        // fails this test and goes to SummaryString, which returns "-".
        if (Value is not string && Value is IEnumerable objEnumerable)
        {
            foreach (var o in objEnumerable)
            {
                 // Null elements are skipped, and each non-null element gets its own
                 // list-item-container div.
                 if (o != null)
                    {
                    // The component type follows the element's runtime type, not the declared
                    // element type of the collection.
                    var summaryForGenericType = typeof(SummaryFor<>).MakeGenericType(o.GetType());
                    var compParams = new Dictionary<string, object> { { "Value", o } };
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "list-item-container");
                    builder.AddAttribute(6, "torrivo-summary-for-default");
                    builder.OpenComponent<DynamicComponent>(7);
                    builder.AddComponentParameter(8, "Type", summaryForGenericType);
                    builder.AddComponentParameter(9, "Parameters", compParams);
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
        }
        else
        {
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "torrivo-summary-for-default");
            builder.AddContent(12, SummaryString());
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private string SummaryString()
    {
        if (Value is IEntityModel)
        {
            return GetEntityModelSummary();
        }

        // Non-entity values use ToString, and null becomes "-".
        return Value?.ToString() ?? "-"; // Fallback to default string
    }

    private string GetEntityModelSummary()
    {
        // Reflection uses the declared TObject, not the runtime type of Value.
        var properties = typeof(TObject).GetProperties();
        // A property named Name is preferred; otherwise the first property returned by
        // GetProperties is used, whose order is not guaranteed.
        var property = properties.FirstOrDefault(p => p.Name == "Name") ?? properties.FirstOrDefault();

        if (Value == null || property == null)
        {
            return "-"; 
        }

        // If the chosen property's value is null, the entity's own ToString is shown instead.
        return property?.GetValue(Value)?.ToString() ?? Value.ToString(); // Get the string representation
    }
}

[Authorize]
public class SummaryForTag : SummaryFor<TagSummaryModel>
{
    [Inject]
    private ContrastColorService _contrastColorService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "summary-for");
        builder.AddAttribute(1, "type", "tag");
        // A style is emitted only for a non-empty colour code. The text colour then comes from
        // ContrastColorService for that background. A null Value gives an empty style and an empty
        // span.
        builder.AddAttribute(2, "style", string.IsNullOrEmpty(Value?.ColourWebCode) ? "" : $"background-color: {Value.ColourWebCode}; color: {_contrastColorService.GetContrastTextColor(Value.ColourWebCode)};");
        builder.AddAttribute(3, "torrivo-summary-for-tag");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "torrivo-summary-for-tag");
        builder.AddContent(6, Value?.Name);
        builder.CloseElement();

        builder.CloseElement();
    }
}
