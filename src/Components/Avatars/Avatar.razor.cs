using Torrivo.Web.Shared.Models.Avatars;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Avatars;

/// <summary>
/// Renders an avatar element whose content depends on which model fields are set; a null model
/// renders an empty placeholder element.
/// </summary>
[Authorize]
public class Avatar : ComponentBase
{
    [Parameter]
    public AvatarModel Model { get; set; }

    [Parameter]
    public string Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "avatar");
        __builder.AddAttribute(1, "class", Class);
        // With a null model the style still renders, with an empty colour value.
        __builder.AddAttribute(2, "style", "background-color: " + Model?.ColourWebCode + ";");
        __builder.AddAttribute(3, "placeholder", Model == null);
        __builder.AddAttribute(4, "torrivo-avatar");

        if (Model != null)
        {
            // Precedence is image URL, then icon class, then summary characters; only the first
            // non-empty one renders.
            if (!string.IsNullOrEmpty(Model.ContentUrl))
            {
                __builder.OpenElement(5, "img");
                __builder.AddAttribute(6, "src", Model.ContentUrl);
                __builder.AddAttribute(7, "torrivo-avatar");
                __builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(Model.Icon))
            {
                __builder.OpenElement(8, "span");
                __builder.AddAttribute(9, "class", Model.Icon);
                __builder.AddAttribute(10, "torrivo-avatar");
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(11, "span");
                __builder.AddAttribute(12, "torrivo-avatar");
                __builder.AddContent(13, Model.SummaryCharacters);
                __builder.CloseElement();
            }
        }

        __builder.CloseElement();
    }
};
