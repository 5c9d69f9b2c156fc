using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Contains a input tag within the field context to write text to and from.
/// Supports diplaying a Placeholder prompted text
/// </summary>
[Authorize]
public class EditorForString : EditorFor<string>
{
    /// <summary>
    /// Optional prompt text when the field is empty
    /// </summary>
    [Parameter] public string Placeholder { get; set; }

    /// <summary>
    /// Allow specifying varying input types such as password
    /// </summary>
    [Parameter] public string InputType { get; set; }

    private string _promptText = default!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "editor-for-string");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.OpenElement(2, "input");
        // A null InputType falls back to a plain text input; "password" and similar are passed
        // through as given.
        __builder.AddAttribute(3, "type", InputType ?? "text");
        __builder.AddAttribute(4, "id", _inputId);
        __builder.AddAttribute(5, "placeholder", _promptText);
        __builder.AddAttribute(6, "disabled", Disabled);
        __builder.AddAttribute(7, "value", BindConverter.FormatValue(CurrentValue));
        __builder.AddAttribute(8, "onchange", EventCallback.Factory.CreateBinder<string>(this, __value => CurrentValue = __value, CurrentValue));
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();
    }
    protected override void OnParametersSet()
    {
        // Without a Placeholder the prompt is built from the field label, e.g. a label of "Name"
        // gives "Enter Name...".
        _promptText = Placeholder ?? "Enter " + FormFieldLabel + "...";
    }
}
