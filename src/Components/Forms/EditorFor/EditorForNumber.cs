using Torrivo.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForNumber<TNumber> : EditorFor<TNumber>
{
    private string _cssType = default!;
    private bool _nullable;

    /// <summary>
    /// For int? the underlying int gives the CSS type and nullable is true; for int the type itself
    /// is used and nullable is false.
    /// </summary>
    protected override void OnInitialized()
    {
        var coreType = Nullable.GetUnderlyingType(typeof(TNumber));
        _nullable = coreType != null;
        _cssType = (coreType ?? typeof(TNumber)).cssformat();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "editor-for");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "type", _cssType);
        __builder.AddAttribute(3, "nullable", _nullable);
        __builder.AddAttribute(4, "torrivo-editor-for-number");
        __builder.OpenElement(5, "input");
        __builder.AddAttribute(6, "type", "text");
        __builder.AddAttribute(7, "id", _inputId);
        __builder.AddAttribute(8, "disabled", Disabled);
        __builder.AddAttribute(9, "value", BindConverter.FormatValue(CurrentValue));
        // Text that cannot be parsed as TNumber is not applied, so CurrentValue stays unchanged.
        __builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder<TNumber>(this, __value => CurrentValue = __value, CurrentValue));
        __builder.SetUpdatesAttributeName("value");
        __builder.AddAttribute(11, "torrivo-editor-for-number");
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
