using Torrivo.Web.Shared.Models.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Documents;

/// <summary>
/// Shows a stored document: as an image when a thumbnail is asked for, otherwise as a link that
/// opens it.
/// </summary>
[Authorize]
public class DocumentPreview : ComponentBase
{
	[Parameter]
	public DocumentSummaryModel? DocumentSummary { get; set; }

	[Parameter]
	public bool? ShowThumbnail { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "document-preview");
		builder.AddAttribute(1, "torrivo-document-preview");
		if (DocumentSummary != null)
		{
			if (ShowThumbnail == true)
			{
				builder.OpenElement(2, "img");
				builder.AddAttribute(3, "src", DocumentSummary.ContentUrl);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(4, "a");
				builder.AddAttribute(5, "href", DocumentSummary.ContentUrl);
				builder.AddAttribute(6, "target", "_blank");
				builder.AddContent(7, "Open document");
				builder.CloseElement();
			}
		}
		builder.CloseElement();
	}
}
