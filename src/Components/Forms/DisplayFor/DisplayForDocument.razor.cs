/*
 * Shows a document summary by wrapping a DocumentPreview in a display-for element typed document.
 * Value is passed through as the preview's DocumentSummary parameter.
 */
using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

[Authorize]
public class DisplayForDocument : DisplayFor<DocumentSummaryModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "display-for");
        builder.AddAttribute(1, "type", "document");
        builder.AddAttribute(2, "torrivo-display-for-document");
        builder.OpenComponent<Torrivo.Web.UI.Components.Documents.DocumentPreview>(3);
        // Value is passed as is, including null, so any null handling is left to DocumentPreview.
        builder.AddComponentParameter(4, "DocumentSummary", Value);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
