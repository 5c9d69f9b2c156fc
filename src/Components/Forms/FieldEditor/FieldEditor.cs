/*
 * Renders a field-editor element around either the caller's ChildContent alone or, when that is
 * null, the InputContent followed by the ValidatorContent.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.FieldEditor;

[Authorize]
public class FieldEditor : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public RenderFragment InputContent { get; set; }

    [Parameter]
    public RenderFragment ValidatorContent { get; set; }

    
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        //Just in case consumers of FieldEditor decide to define the content themselves
        builder.OpenElement(0, "field-editor");
        // ChildContent takes precedence: when it is set, InputContent and ValidatorContent are
        // ignored even if supplied.
        if (ChildContent != null)
        {
            builder.AddContent(1, ChildContent);
        }
        else
        {
            // Each slot is skipped independently when null, so with all three null an empty
            // field-editor element still renders.
            if (InputContent != null)
            {
                builder.AddContent(2, InputContent);
            }

            if (ValidatorContent != null)
            {
                builder.AddContent(3, ValidatorContent);
            }
        }

        builder.CloseElement();
    }
}
