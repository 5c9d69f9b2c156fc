// Stand-in for the product's API server: its document store, answering the ApiHttpClient's
// requests in memory. POST api/document/upload (multipart form, field "file") stores a document
// and returns its DocumentSummaryModel; GET api/document/{id} returns the stored bytes.
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Torrivo.Web.Shared.Models.Documents;

namespace Torrivo.Server;

public class DocumentApiHandler : HttpMessageHandler
{
	private const string Route = "api/document/";

	private readonly Dictionary<Guid, (byte[] Bytes, string MediaType, string FileName)> _documents = new();

	protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
	{
		// What follows api/document/ in the path: "upload" or a document id.
		var path = request.RequestUri!.AbsolutePath;
		var at = path.LastIndexOf("/" + Route);
		var name = at < 0 ? "" : path[(at + Route.Length + 1)..];

		// The request content is the caller's own MultipartFormDataContent: nothing crossed a wire.
		if (request.Method == HttpMethod.Post && name == "upload" && request.Content is MultipartFormDataContent form
			&& form.FirstOrDefault(p => p.Headers.ContentDisposition?.Name?.Trim('"') == "file") is { } file)
		{
			var id = Guid.NewGuid();
			var disposition = file.Headers.ContentDisposition!;
			_documents[id] = (
				await file.ReadAsByteArrayAsync(cancellationToken),
				file.Headers.ContentType?.MediaType ?? "application/octet-stream",
				(disposition.FileNameStar ?? disposition.FileName)?.Trim('"') ?? id.ToString());
			return new HttpResponseMessage(HttpStatusCode.OK) { Content = JsonContent.Create(new DocumentSummaryModel { ContentUrl = Route + id }) };
		}

		if (request.Method == HttpMethod.Get && Guid.TryParse(name, out var documentId) && _documents.TryGetValue(documentId, out var document))
		{
			var content = new ByteArrayContent(document.Bytes);
			content.Headers.ContentType = new MediaTypeHeaderValue(document.MediaType);
			content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = document.FileName };
			return new HttpResponseMessage(HttpStatusCode.OK) { Content = content, RequestMessage = request };
		}

		return new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request };
	}
}
