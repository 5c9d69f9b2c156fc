/*
 * Shows an image as a preview by handing the image model's document summary to DocumentPreview,
 * with ShowThumbnail set to true.
 */
using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForImage : DisplayFor<ImageSummaryModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "display-for");
        builder.AddAttribute(1, "type", "image");
        builder.AddAttribute(2, "torrivo-display-for-image");
        builder.OpenComponent<Torrivo.Web.UI.Components.Documents.DocumentPreview>(3);
        // A null image passes a null summary instead of throwing.
        builder.AddComponentParameter(4, "DocumentSummary", Value?.DocumentSummary);
        builder.AddComponentParameter(5, "ShowThumbnail", (bool?)true);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
