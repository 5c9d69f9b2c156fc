/*
 * Renders a document either as an image whose source is filled in after rendering, or as a
 * download button. Thumbnails load in OnAfterRenderAsync because the img element reference exists
 * only once rendered. The last loaded ContentUrl is remembered, so later renders of the same
 * document do not fetch it again.
 */
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.UI.Services.Documents;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Documents;

/// <summary>
/// Shows a stored document: as an image when a thumbnail is asked for, otherwise as a button that
/// downloads it. The content comes through the download helper, since the API needs its client.
/// </summary>
[Authorize]
public class DocumentPreview : ComponentBase
{
	[Parameter]
	public DocumentSummaryModel? DocumentSummary { get; set; }

	[Parameter]
	public bool? ShowThumbnail { get; set; }

	[Inject]
	private IDownloadHelper _downloadHelper { get; set; } = null!;

	private ElementReference _image;

	private string? _shownContentUrl;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "document-preview");
		builder.AddAttribute(1, "torrivo-document-preview");
		if (DocumentSummary != null)
		{
			if (ShowThumbnail == true)
			{
				builder.OpenElement(2, "img");
				builder.AddElementReferenceCapture(3, element => _image = element);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(4, "button");
				builder.AddAttribute(5, "class", "inline download");
				builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Download));
				builder.AddContent(7, "Download");
				builder.CloseElement();
			}
		}
		builder.CloseElement();
	}

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Comparing ContentUrl makes a different document trigger a reload, while re-renders of
		// the same document do nothing.
		if (ShowThumbnail == true && DocumentSummary != null && _shownContentUrl != DocumentSummary.ContentUrl)
		{
			// Set before the awaits, so a render during the fetch does not start a second load.
			_shownContentUrl = DocumentSummary.ContentUrl;
			var document = await _downloadHelper.GetDocumentData(DocumentSummary);
			await _downloadHelper.SetImageURlFromStream(document, _image, DocumentSummary.ContentUrl);
		}
	}

	/// <summary>
	/// DocumentSummary is not null here, because the button is rendered only while it is set.
	/// </summary>
	private async Task Download()
		=> await _downloadHelper.TriggerDownload(await _downloadHelper.GetDocumentData(DocumentSummary!));
}
