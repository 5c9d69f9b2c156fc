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
/// Base for the read-only summaries; subclasses render Value and show "-" where they handle a
/// missing value.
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
    protected override void BuildRenderTree( RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for-country");
        if (Value == null)
        {
            __builder.AddMarkupContent(1, "<span>-</span>");
        }
        else
        {
            __builder.OpenElement(2, "span");
            __builder.AddContent(3, "(");
            __builder.AddContent(4, Value.Code);
            __builder.AddContent(5, ") ");
            __builder.AddContent(6, Value.Name);
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}

[Authorize]
public class SummaryForEnumList<TEnum> : SummaryFor<List<TEnum>> where TEnum : struct, Enum
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for");
        __builder.AddAttribute(1, "type", "enum-list");
        __builder.AddAttribute(2, "enum", typeof(TEnum).Name);
        if (Value == null || !Value.Any())
        {
            __builder.AddMarkupContent(3, "<span>-</span>");
        }
        else
        {
            __builder.OpenElement(4, "span");
            // Shows only the first entry plus a count of the rest, so the list [A, B, C] renders
            // as "A" followed by "+2".
            __builder.AddContent(5, Value.First().ToString().FormatCodeTokenForUi());
            __builder.CloseElement();
            if (Value.Count > 1)
            {
                __builder.OpenElement(6, "span");
                __builder.OpenElement(7, "i");
                __builder.AddContent(8, "+");
                __builder.AddContent(9, Value.Count - 1);
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        __builder.CloseElement();
    }
}

[Authorize]
public class SummaryForRangeFilter<TRangeItem> : SummaryFor<RangeModel<TRangeItem>>
    where TRangeItem : struct
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for");
        __builder.AddAttribute(1, "type", "range-filter");
        __builder.AddAttribute(2, "range-item", typeof(TRangeItem).Name);
        // Each bound is written only when set, so an open range shows one side and a null range
        // renders an empty element.
        if (Value?.From != null)
        {
            __builder.OpenElement(3, "span");
            __builder.AddContent(4, "From: ");
            __builder.AddContent(5, Value.From.Value.ToString());
            __builder.CloseElement();
        }
        if (Value?.To != null)
        {
            __builder.OpenElement(6, "span");
            // The non-breaking space keeps "To:" from joining the "From" text or wrapping away
            // from it.
            __builder.AddContent(7, "\u00A0To: ");
            __builder.AddContent(8, Value.To.Value.ToString());
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}

[Authorize]
public class SummaryForState : SummaryFor<StateModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for");
        __builder.AddAttribute(1, "type", "state");
        if (Value == null)
        {
            __builder.AddMarkupContent(2, "<span>-</span>");
        }
        else
        {
            __builder.OpenElement(3, "span");
            __builder.AddContent(4, "(");
            __builder.AddContent(5, Value.Code);
            __builder.AddContent(6, ") ");
            __builder.AddContent(7, Value.Name);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}

[Authorize]
public class SummaryForDateTime : SummaryFor<DateTime>
{
    [Parameter]
    public bool ShowDate { get; set; } = true;
    [Parameter]
    public bool ShowTime { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for");
        __builder.AddAttribute(1, "type", "date-time");
        __builder.AddAttribute(2, "with-time", ShowTime);
        __builder.AddAttribute(3, "with-date", ShowDate);
        __builder.AddAttribute(4, "torrivo-summary-for-date-time");
        // The default DateTime is treated as no value and renders an empty element.
        if (Value != default)
        {
            if (ShowDate)
            {
                __builder.OpenElement(5, "span");
                __builder.AddAttribute(6, "class", "date");
                __builder.AddAttribute(7, "torrivo-summary-for-date-time");
                __builder.AddContent(8, Value.ToShortDateString());
                __builder.CloseElement();
            }
            if (ShowTime)
            {
                __builder.OpenElement(9, "span");
                __builder.AddAttribute(10, "class", "time");
                __builder.AddAttribute(11, "torrivo-summary-for-date-time");
                __builder.AddContent(12, Value.ToShortTimeString());
                __builder.CloseElement();
            }
        }

        __builder.CloseElement();
    }
}

[Authorize]
public class SummaryForDefault<TObject> : SummaryFor<TObject>
{
    private static Type objectType = typeof(TObject);

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for");
        __builder.AddAttribute(1, "type", objectType.cssformat());
        __builder.AddAttribute(2, "default", true);
        __builder.AddAttribute(3, "torrivo-summary-for-default");
        // Strings are enumerable but are shown as text, so they are excluded here. Each non-null
        // item is rendered through SummaryFor of its runtime type, and null items are skipped.
        if (Value is not string && Value is IEnumerable objEnumerable)
        {
            foreach (var o in objEnumerable)
            {
                 if (o != null)
                    {
                    var summaryForGenericType = typeof(SummaryFor<>).MakeGenericType(o.GetType());
                    var compParams = new Dictionary<string, object> { { "Value", o } };
                    __builder.OpenElement(4, "div");
                    __builder.AddAttribute(5, "class", "list-item-container");
                    __builder.AddAttribute(6, "torrivo-summary-for-default");
                    __builder.OpenComponent<DynamicComponent>(7);
                    __builder.AddComponentParameter(8, "Type", summaryForGenericType);
                    __builder.AddComponentParameter(9, "Parameters", compParams);
                    __builder.CloseComponent();
                    __builder.CloseElement();
                }
            }
        }
        else
        {
            __builder.OpenElement(10, "span");
            __builder.AddAttribute(11, "torrivo-summary-for-default");
            __builder.AddContent(12, SummaryString());
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    private string SummaryString()
    {
        if (Value is IEntityModel entityModel)
        {
            return GetEntityModelSummary();
        }

        return ((TObject)Value)?.ToString() ?? "-"; // Fallback to default string
    }

    private string GetEntityModelSummary()
    {
        var properties = typeof(TObject).GetProperties();
        // Uses a "Name" property if TObject has one, otherwise its first property; the model's own
        // ToString is the fallback when that value is null.
        var property = properties.FirstOrDefault(p => p.Name == "Name") ?? properties.FirstOrDefault();

        if (Value == null || property == null)
        {
            return "-"; 
        }

        return property?.GetValue(Value)?.ToString() ?? Value.ToString(); // Get the string representation
    }
}

[Authorize]
public class SummaryForTag : SummaryFor<TagSummaryModel>
{
    [Inject]
    private ContrastColorService _contrastColorService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "summary-for");
        __builder.AddAttribute(1, "type", "tag");
        // Without a colour code no inline style is set; otherwise the text colour is chosen from
        // the background to stay readable.
        __builder.AddAttribute(2, "style", string.IsNullOrEmpty(Value?.ColourWebCode) ? "" : $"background-color: {Value.ColourWebCode}; color: {_contrastColorService.GetContrastTextColor(Value.ColourWebCode)};");
        __builder.AddAttribute(3, "torrivo-summary-for-tag");
        __builder.OpenElement(4, "span");
        __builder.AddAttribute(5, "torrivo-summary-for-tag");
        __builder.AddContent(6, ((NamedEntityModel)Value)?.Name);
        __builder.CloseElement();

        __builder.CloseElement();
    }
}
