/*
 * Renders a text input for a numeric type, nullable or not. OnInitialized derives the type
 * attribute and the nullable flag once. Typed text is parsed into TNumber and written through
 * CurrentValue, which notifies only on an actual change.
 */
using Torrivo.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForNumber<TNumber> : EditorFor<TNumber>
{
    private string _cssType = default!;
    private bool _nullable;

    protected override void OnInitialized()
    {
        // For int? coreType is int, so _nullable is true and the type attribute uses int; for int
        // coreType is null and the type itself is used.
        var coreType = Nullable.GetUnderlyingType(typeof(TNumber));
        _nullable = coreType != null;
        _cssType = (coreType ?? typeof(TNumber)).cssformat();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", _cssType);
        builder.AddAttribute(3, "nullable", _nullable);
        builder.AddAttribute(4, "torrivo-editor-for-number");
        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "type", "text");
        builder.AddAttribute(7, "id", _inputId);
        builder.AddAttribute(8, "disabled", Disabled);
        builder.AddAttribute(9, "value", BindConverter.FormatValue(CurrentValue));
        // The binder converts the input text to TNumber; the CurrentValue setter skips
        // HandleValueChanged when the value is equal.
        builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder<TNumber>(this, value => CurrentValue = value, CurrentValue));
        // Marks onchange as updating the value attribute, so the renderer keeps its diff in step
        // with what the user typed.
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(11, "torrivo-editor-for-number");
        builder.CloseElement();
        builder.CloseElement();
    }
}
