/*
 * Renders a single checkbox editor for a bool inside an editor-for wrapper element. The wrapper
 * mirrors the value as a checked attribute and carries the display style as a display attribute.
 * The inner checkbox input is two-way bound: its change event runs a binder that writes the parsed
 * bool to CurrentValue.
 */
using Torrivo.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

[Authorize]
public class EditorForBool : EditorFor<bool>
{
    [Parameter]
    public BoolFieldDisplayType DisplayType { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "disabled", Disabled);
        builder.AddAttribute(3, "type", "bool");
        builder.AddAttribute(4, "checked", Value);
        // The DisplayType enum name is converted by cssformat before it is used as the display
        // attribute value.
        builder.AddAttribute(5, "display", StringConventionExtensions.cssformat(DisplayType.ToString()));
        builder.AddAttribute(6, "torrivo-editor-for-bool");

        builder.OpenElement(7, "input");
        builder.AddAttribute(8, "id", _inputId);
        builder.AddAttribute(9, "type", "checkbox");
        builder.AddAttribute(10, "checked", BindConverter.FormatValue(Value));
        builder.AddAttribute(11, "disabled", Disabled);
        builder.AddAttribute(12, "value", BindConverter.FormatValue(CurrentValue));
        builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => CurrentValue = value, CurrentValue));
        // Tells the renderer the binder updates "checked", so the browser's current state is kept in
        // sync when the bound value changes.
        builder.SetUpdatesAttributeName("checked");
        builder.AddAttribute(14, "torrivo-editor-for-bool");
        builder.CloseElement();

        builder.CloseElement();
    }
}
