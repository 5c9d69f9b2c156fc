using Blazored.FluentValidation;
using Torrivo.Json;
using Torrivo.Web.Shared.Models.Filtering;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Editor for <see cref="RangeModel{TRangeItem}"/>
/// </summary>
/// <typeparam name="TRangeItem">Item type for the two range values</typeparam>
[Authorize]
public class EditorForRange<TRangeItem> : EditorFor<RangeModel<TRangeItem>>
    where TRangeItem : struct
{
    private bool _editingRange = false;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "editor-for");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "type", "range");
        __builder.AddAttribute(3, "range-item", typeof(TRangeItem).Name);
        __builder.AddAttribute(4, "torrivo-editor-for-range");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "range");
        __builder.AddAttribute(7, "torrivo-editor-for-range");

        if (!_editingRange)
        {
            __builder.OpenComponent<EditorFor<TRangeItem?>>(8);
            __builder.AddComponentParameter(9, "Value", _singleValue);
            __builder.AddComponentParameter(10, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TRangeItem?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _singleValue = __value, _singleValue)));
            __builder.AddComponentParameter(11, "ValueExpression", (Expression<Func<TRangeItem?>>)(() => _singleValue));
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<EditorFor<TRangeItem?>>(12);
            __builder.AddComponentParameter(13, "Value", _rangeFrom);
            __builder.AddComponentParameter(14, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TRangeItem?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _rangeFrom = __value, _rangeFrom)));
            __builder.AddComponentParameter(15, "ValueExpression", (Expression<Func<TRangeItem?>>)(() => _rangeFrom));
            __builder.CloseComponent();
            __builder.AddMarkupContent(16, "\r\n            ");
            __builder.AddMarkupContent(17, "<span torrivo-editor-for-range>To</span>\r\n            ");
            __builder.OpenComponent<EditorFor<TRangeItem?>>(18);
            __builder.AddComponentParameter(19, "Value", _rangeTo);
            __builder.AddComponentParameter(20, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TRangeItem?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _rangeTo = __value, _rangeTo)));
            __builder.AddComponentParameter(21, "ValueExpression", (Expression<Func<TRangeItem?>>)(() => _rangeTo));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(22, "\r\n    ");
        __builder.OpenComponent<FormField>(23);
        __builder.AddComponentParameter(24, "Label", "Use Range");
        __builder.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<EditorForBool>(26);
            __builder2.AddComponentParameter(27, "DisplayType", BoolFieldDisplayType.Toggle);
            __builder2.AddComponentParameter(28, "Value", _editingRange);
            __builder2.AddComponentParameter(29, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, SetEditingRange));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        Value = Value ?? new RangeModel<TRangeItem>();
    }

    private async Task SetEditingRange(bool value)
    {
        _editingRange = value;
        if (!_editingRange)
        {
            Value.To = Value.From;
        }
        await HandleValueChanged(Value);
    }

    private TRangeItem? _singleValue
    {
        get => Value?.From;
        set
        {
            Value.From = value;
            Value.To = value;
            HandleValueChanged(Value);
        }
    }

    private TRangeItem? _rangeFrom
    {
        get => Value?.From;
        set
        {
            Value.From = value;
            HandleValueChanged(Value);
        }
    }
    private TRangeItem? _rangeTo
    {
        get => Value?.To;
        set
        {
            Value.To = value;
            HandleValueChanged(Value);
        }
    }

    protected override void OnInitialized()
    {
        Value = Value ?? new RangeModel<TRangeItem>();
        _editingRange = !Value.IsSingleValue();
    }
}
