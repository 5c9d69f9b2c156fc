/*
 * Edits a RangeModel either as one value or as a From–To pair, switched by a Use Range toggle. In
 * single mode one nested editor writes both From and To, so the range collapses to a point. In
 * range mode two editors write From and To separately. The private properties below are the
 * binding targets the nested editors read and write, and each setter pushes the whole model out
 * through HandleValueChanged. OnInitialized picks the starting mode, and both it and
 * OnParametersSet swap a null Value for an empty model so the setters can dereference it.
 */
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
    /// <summary>
    /// False shows the single-value editor and true shows the From and To editors; the mode is kept
    /// only in this component, not in the model.
    /// </summary>
    private bool _editingRange = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "range");
        builder.AddAttribute(3, "range-item", typeof(TRangeItem).Name);
        builder.AddAttribute(4, "torrivo-editor-for-range");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "range");
        builder.AddAttribute(7, "torrivo-editor-for-range");

        if (!_editingRange)
        {
            // Each nested editor works on a nullable TRangeItem, so an empty end can be
            // represented.
            builder.OpenComponent<EditorFor<TRangeItem?>>(8);
            builder.AddComponentParameter(9, "Value", _singleValue);
            // Edits go through the _singleValue setter, which copies the entry into both ends.
            builder.AddComponentParameter(10, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TRangeItem?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, value => _singleValue = value, _singleValue)));
            builder.AddComponentParameter(11, "ValueExpression", (Expression<Func<TRangeItem?>>)(() => _singleValue));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<EditorFor<TRangeItem?>>(12);
            builder.AddComponentParameter(13, "Value", _rangeFrom);
            builder.AddComponentParameter(14, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TRangeItem?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, value => _rangeFrom = value, _rangeFrom)));
            builder.AddComponentParameter(15, "ValueExpression", (Expression<Func<TRangeItem?>>)(() => _rangeFrom));
            builder.CloseComponent();
            builder.AddMarkupContent(16, "\r\n            ");
            builder.AddMarkupContent(17, "<span torrivo-editor-for-range>To</span>\r\n            ");
            builder.OpenComponent<EditorFor<TRangeItem?>>(18);
            builder.AddComponentParameter(19, "Value", _rangeTo);
            builder.AddComponentParameter(20, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<TRangeItem?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, value => _rangeTo = value, _rangeTo)));
            builder.AddComponentParameter(21, "ValueExpression", (Expression<Func<TRangeItem?>>)(() => _rangeTo));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n    ");
        builder.OpenComponent<FormField>(23);
        builder.AddComponentParameter(24, "Label", "Use Range");
        // The toggle reads its state from _editingRange, and changes go through SetEditingRange
        // rather than straight to the field, so the model is adjusted too.
        builder.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((childBuilder) => {
            childBuilder.OpenComponent<EditorForBool>(26);
            childBuilder.AddComponentParameter(27, "DisplayType", BoolFieldDisplayType.Toggle);
            childBuilder.AddComponentParameter(28, "Value", _editingRange);
            childBuilder.AddComponentParameter(29, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, SetEditingRange));
            childBuilder.CloseComponent();
        }
        ));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        // Runs on every parameter update, so a parent that passes null after the first render
        // still leaves a model for the setters.
        Value = Value ?? new RangeModel<TRangeItem>();
    }

    /// <summary>
    /// Switching back to single mode collapses the range to its start, so From 3 and To 7 become 3
    /// and 3. Switching to range mode leaves both ends unchanged. The parent is notified in both
    /// cases.
    /// </summary>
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
        // Reads From as the single value; a null model reads as null.
        get => Value?.From;
        set
        {
            // Both ends get the same value, so entering 5 stores From 5 and To 5.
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
            // Only From changes here, and no ordering between From and To is enforced.
            Value.From = value;
            HandleValueChanged(Value);
        }
    }
    private TRangeItem? _rangeTo
    {
        get => Value?.To;
        set
        {
            // Only To changes here, independently of From.
            Value.To = value;
            HandleValueChanged(Value);
        }
    }

    protected override void OnInitialized()
    {
        Value = Value ?? new RangeModel<TRangeItem>();
        // Runs before the first OnParametersSet, so the null guard is needed here as well before
        // IsSingleValue is called. The editor starts in range mode exactly when IsSingleValue
        // returns false.
        _editingRange = !Value.IsSingleValue();
    }
}
