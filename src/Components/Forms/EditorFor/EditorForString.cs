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

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for-string");
        builder.AddAttribute(1, "class", CssClass);
        builder.OpenElement(2, "input");
        // A null InputType falls back to a plain text input; "password" and similar are passed
        // through as given.
        builder.AddAttribute(3, "type", InputType ?? "text");
        builder.AddAttribute(4, "id", _inputId);
        builder.AddAttribute(5, "placeholder", _promptText);
        builder.AddAttribute(6, "disabled", Disabled);
        builder.AddAttribute(7, "value", BindConverter.FormatValue(CurrentValue));
        builder.AddAttribute(8, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => CurrentValue = value, CurrentValue));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
    }
    protected override void OnParametersSet()
    {
        // Without a Placeholder the prompt is built from the field label, e.g. a label of "Name"
        // gives "Enter Name...".
        _promptText = Placeholder ?? "Enter " + FormFieldLabel + "...";
    }
}
