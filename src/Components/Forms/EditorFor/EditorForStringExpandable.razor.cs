/*
 * Edits a string in a textarea whose text is also exposed as an attribute on the wrapper element.
 * Each keystroke updates Value and notifies the parent. Rows sets the starting height, and
 * Placeholder both labels the empty textarea and fills the wrapper attribute when there is no
 * text.
 */
using Blazored.FluentValidation;
using Torrivo.DependencyInjection;
using Torrivo.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Editor that can switch between a single and multi line editor.
/// </summary>
[Authorize]
[ExplicitOnly]
public class EditorForStringExpandable : EditorFor<string>
{
    /// <summary>
    /// Falls back to Placeholder when Value is null or empty, so empty text with Placeholder
    /// "Notes" gives "Notes".
    /// </summary>
    private String replicatedValue
    {
        get
        {
            if(!String.IsNullOrEmpty( Value))
            {
                return Value;
            }
            return Placeholder;
        }
    }

    [Parameter]
    public String Placeholder { get; set; }

    [Parameter]
    public int Rows { get; set; } = 1;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "editor-for");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "type", "string-expandable");
        builder.AddAttribute(3, "replicated-value", replicatedValue);
        builder.AddAttribute(4, "torrivo-editor-for-string-expandable");
        builder.OpenElement(5, "textarea");
        builder.AddAttribute(6, "rows", Rows);
        // oninput fires on each keystroke rather than on blur, so the parent sees every
        // intermediate text.
        builder.AddAttribute(7, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.AddAttribute(8, "disabled", Disabled);
        builder.AddAttribute(9, "placeholder", Placeholder);
        builder.AddAttribute(10, "torrivo-editor-for-string-expandable");
        builder.AddContent(11, Value);
        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task OnChange(ChangeEventArgs args)
    {
        // A null input value stores null, not an empty string.
        Value = args.Value?.ToString();
        await HandleValueChanged(Value);
    }
}
