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

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "editor-for");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "type", "string-expandable");
        __builder.AddAttribute(3, "replicated-value", replicatedValue);
        __builder.AddAttribute(4, "torrivo-editor-for-string-expandable");
        __builder.OpenElement(5, "textarea");
        __builder.AddAttribute(6, "rows", Rows);
        __builder.AddAttribute(7, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        __builder.AddAttribute(8, "disabled", Disabled);
        __builder.AddAttribute(9, "placeholder", Placeholder);
        __builder.AddAttribute(10, "torrivo-editor-for-string-expandable");
        __builder.AddContent(11, Value);
        __builder.CloseElement();
        __builder.CloseElement();
    }

    private async Task OnChange(ChangeEventArgs args)
    {
        Value = args.Value?.ToString();
        await HandleValueChanged(Value);
    }
}
