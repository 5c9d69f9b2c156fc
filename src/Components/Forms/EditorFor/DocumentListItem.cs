using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;

namespace Torrivo.Web.UI.Components.Forms.EditorFor;

/// <summary>
/// Renders and displays an item in a document editor list, containing a preview of the document
/// </summary>
[Authorize]
public class DocumentListItem : ComponentBase
{
    /// <summary>
    /// This is our Cascaded EditorFor from EditorForDocumentList. If not set, then we cannot function for updating state (removing items, callbacks etc.)
    /// </summary>
    [CascadingParameter] public EditorForDocumentList ParentEditor { get; set; } = default!;

    /// <summary>
    /// Thie item this list renders
    /// </summary>
    [Parameter][EditorRequired] public DocumentSummaryModel Document { get; set; } = default!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "document-list-item");
        builder.AddAttribute(1, "torrivo-document-list-item");
        builder.OpenComponent<DisplayFor<DocumentSummaryModel>>(2);
        builder.AddComponentParameter(3, "Value", Document);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n    ");
        builder.OpenElement(5, "button");
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteItem));
        builder.AddAttribute(7, "torrivo-document-list-item");
        builder.AddContent(8, "Delete");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Action to occur when this document editor is clicked
    /// </summary>
    /// <returns>Async task</returns>
    protected Task DeleteItem() => ParentEditor.DeleteItem(Document);
}
