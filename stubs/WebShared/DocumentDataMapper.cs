// Stand-in for the maker's Torrivo.Web.Shared assembly: turns a document download response into a
// document data model.
using Torrivo.Web.Shared.Models.Documents;

namespace Torrivo.Web.Shared.Mapping;

public class HttpResponseMessageToDocumentDataMapper
{
	private const string DefaultMimeType = "application/octet-stream";
	private const string DefaultFileName = "download";

	/// <summary>
	/// The content stream is handed over unread. The MIME type comes from Content-Type, the file
	/// name from Content-Disposition, else from the last segment of the request path.
	/// </summary>
	public async Task<DocumentDataModel> Map(HttpResponseMessage response)
	{
		ArgumentNullException.ThrowIfNull(response);

		return new DocumentDataModel
		{
			ContentStream = await response.Content.ReadAsStreamAsync(),
			MimeType = response.Content.Headers.ContentType?.MediaType ?? DefaultMimeType,
			FileName = GetFileName(response),
		};
	}

	private static string GetFileName(HttpResponseMessage response)
	{
		var disposition = response.Content.Headers.ContentDisposition;
		var fromHeader = (disposition?.FileNameStar ?? disposition?.FileName)?.Trim('"');
		if (!string.IsNullOrWhiteSpace(fromHeader))
		{
			return fromHeader;
		}

		var uri = response.RequestMessage?.RequestUri;
		if (uri == null)
		{
			return DefaultFileName;
		}

		var path = uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString.Split('?', '#')[0];
		var lastSegment = path.TrimEnd('/').Split('/').LastOrDefault();
		return string.IsNullOrEmpty(lastSegment) ? DefaultFileName : Uri.UnescapeDataString(lastSegment);
	}
}
