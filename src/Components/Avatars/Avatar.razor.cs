/*
 * Renders an avatar element that shows, in order of preference, the model's image URL, an icon
 * class or its summary characters. With no model it renders an empty element marked as a
 * placeholder.
 */
using Torrivo.Web.Shared.Models.Avatars;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Avatars;

[Authorize]
public class Avatar : ComponentBase
{
    [Parameter]
    public AvatarModel Model { get; set; }

    [Parameter]
    public string Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "avatar");
        builder.AddAttribute(1, "class", Class);
        // With a null model this yields "background-color: ;", because concatenating null gives an
        // empty string.
        builder.AddAttribute(2, "style", "background-color: " + Model?.ColourWebCode + ";");
        // Blazor writes a true bool attribute as a bare attribute and omits it when false, so
        // placeholder appears only when there is no model.
        builder.AddAttribute(3, "placeholder", Model == null);
        builder.AddAttribute(4, "torrivo-avatar");

        if (Model != null)
        {
            // An empty ContentUrl counts as absent and falls through to Icon, then to
            // SummaryCharacters.
            if (!string.IsNullOrEmpty(Model.ContentUrl))
            {
                builder.OpenElement(5, "img");
                builder.AddAttribute(6, "src", Model.ContentUrl);
                builder.AddAttribute(7, "torrivo-avatar");
                builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(Model.Icon))
            {
                builder.OpenElement(8, "span");
                builder.AddAttribute(9, "class", Model.Icon);
                builder.AddAttribute(10, "torrivo-avatar");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "torrivo-avatar");
                builder.AddContent(13, Model.SummaryCharacters);
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }
};
