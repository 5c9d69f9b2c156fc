/*
 * Posts file bytes as multipart form data to the API's upload path and reads the stored document's
 * summary back as JSON.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Torrivo.DependencyInjection;
using Torrivo.Networking.HttpClients;
using Torrivo.Web.Shared.Models.Documents;

namespace Torrivo.Web.UI.Components.Documents;

/// <summary>
/// Uploads file content to the API server's document store and returns the stored document.
/// </summary>
public class ByteUploadClient
{
	public const string UploadPath = "api/document/upload";

	[Inject]
	public required ApiHttpClient ApiHttpClient { private get; init; }

	public async Task<DocumentSummaryModel> UploadBytes(byte[] bytes, string mediaType, string filename)
	{
		var file = new ByteArrayContent(bytes);
		// An empty or null media type is sent as application/octet-stream.
		file.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(mediaType) ? "application/octet-stream" : mediaType);
		// The part is named "file" and carries the filename. Disposing the multipart content also
		// disposes the byte content inside it.
		using var content = new MultipartFormDataContent { { file, "file", filename } };

		var response = await ApiHttpClient.Client.PostAsync(UploadPath, content);
		// A status other than success throws HttpRequestException before the body is read.
		response.EnsureSuccessStatusCode();
		return (await response.Content.ReadFromJsonAsync<DocumentSummaryModel>())!;
	}
}
