/*
 * Renders a file input inside a label and, on change, uploads the picked files one at a time
 * through ByteUploadClient. Files are filtered and capped at Limit. Files over the size cap are
 * named in an error instead of being uploaded. The remaining files are uploaded, and the stored
 * documents go to OnAfterUpload in one call.
 */
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.UI.Config;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Documents;

/// <summary>
/// Lets the user pick files, uploads those that pass the filter, the limit and the size cap, and
/// hands the stored documents to OnAfterUpload.
/// </summary>
[Authorize]
public class FileUpload : ComponentBase
{
	[Parameter]
	public EventCallback<List<DocumentSummaryModel>> OnAfterUpload { get; set; }

	[Parameter]
	public int Limit { get; set; } = 1;

	/// <summary>
	/// Null means UIGlobalConfig.FileUploadClientMaxSize.
	/// </summary>
	[Parameter]
	public int? MaxUploadSizeBytes { get; set; }

	[Parameter]
	public string? Accept { get; set; }

	[Parameter]
	public bool Disabled { get; set; }

	[Parameter]
	public Func<IBrowserFile, bool>? Filter { get; set; }

	[Parameter]
	public RenderFragment? ChildContent { get; set; }

	[Inject]
	private ByteUploadClient _uploadClient { get; set; } = null!;

	[Inject]
	private UIGlobalConfig _config { get; set; } = null!;

	private bool _uploading;

	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "file-upload");
		builder.AddAttribute(1, "uploading", _uploading);
		builder.AddAttribute(2, "torrivo-file-upload");
		builder.OpenElement(3, "label");
		// Without ChildContent, the label text depends on whether more than one file is allowed.
		builder.AddContent(4, ChildContent ?? (b => b.AddContent(0, Limit > 1 ? "Upload files" : "Upload a file")));
		builder.OpenComponent<InputFile>(5);
		builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, Upload));
		builder.AddAttribute(7, "multiple", Limit > 1);
		builder.AddAttribute(8, "accept", Accept);
		// Disabled while _uploading, so the input shows as disabled whenever the component
		// re-renders during the upload's awaits.
		builder.AddAttribute(9, "disabled", Disabled || _uploading);
		builder.CloseComponent();
		builder.CloseElement();
		if (_error != null)
		{
			builder.OpenElement(10, "div");
			builder.AddAttribute(11, "class", "validation-message");
			builder.AddContent(12, _error);
			builder.CloseElement();
		}
		builder.CloseElement();
	}

	private async Task Upload(InputFileChangeEventArgs e)
	{
		var maxSize = MaxUploadSizeBytes ?? _config.FileUploadClientMaxSize;
		// GetMultipleFiles throws when more files are picked than its maximum, so it is given the
		// actual count, at least 1. For example, with 3 files picked and Limit 1, only the first
		// file that passes Filter is kept.
		var files = e.GetMultipleFiles(Math.Max(e.FileCount, 1)).Where(f => Filter == null || Filter(f)).Take(Limit).ToList();
		var tooLarge = files.Where(f => f.Size > maxSize).Select(f => f.Name).ToList();
		// Each change with no oversized file resets the error to null.
		_error = tooLarge.Count > 0 ? $"Larger than {maxSize} bytes: {string.Join(", ", tooLarge)}" : null;

		_uploading = true;
		var documents = new List<DocumentSummaryModel>();
		try
		{
			foreach (var file in files.Where(f => f.Size <= maxSize))
			{
				using var stream = new MemoryStream();
				// OpenReadStream gets the same cap, so its own limit matches the size check above.
				await file.OpenReadStream(maxSize).CopyToAsync(stream);
				documents.Add(await _uploadClient.UploadBytes(stream.ToArray(), file.ContentType, file.Name));
			}
		}
		finally
		{
			_uploading = false;
		}

		// Not invoked when nothing was uploaded, e.g. when every file was too large.
		if (documents.Count > 0)
		{
			await OnAfterUpload.InvokeAsync(documents);
		}
	}
}
