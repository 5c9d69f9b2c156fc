/*
 * Fetches one logged email by the list row's id, writes its date, recipient and subject as header
 * lines above its HTML body, and passes the text to the download helper as a UTF-8 stream named by
 * that id with the .eml extension.
 */
using System.Text;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.Services.Documents;
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.Shared.Models.Mailer;

namespace Torrivo.Web.UI.Pages.Seeding;

public partial class LoggedMailListItemActionProvider
{
    [Torrivo.DependencyInjection.Inject]
    public required ILoggedEmailWebService _loggedEmailService { protected get; init; }

    [Torrivo.DependencyInjection.Inject]
    public required IDownloadHelper _downloadHelper { protected get; init; }

    /// <summary>
    /// Writes the logged email as a message/rfc822 file and hands it to the browser's download.
    /// </summary>
    private async Task DownloadEml(ListItemModelActionContext<LoggedEmailSummaryModel> context)
    {
        // A null result throws, so no file is offered for a missing email.
        var email = await _loggedEmailService.GetLoggedEmail(context.Model.Id)
            ?? throw new Exception($"Logged email {context.Model.Id} was not found.");

        // Each header ends in CRLF and an empty line separates the headers from the body; "r"
        // writes RFC 1123 text labelled GMT, which is why the time is made UTC first.
        var eml = new StringBuilder()
            .Append("Date: ").Append(email.CreatedAt.ToUniversalTime().ToString("r")).Append("\r\n")
            .Append("To: ").Append(email.To).Append("\r\n")
            .Append("Subject: ").Append(email.Subject).Append("\r\n")
            .Append("MIME-Version: 1.0\r\n")
            .Append("Content-Type: text/html; charset=utf-8\r\n\r\n")
            .Append(email.Body);

        await _downloadHelper.TriggerDownload(new DocumentDataModel
        {
            ContentStream = new MemoryStream(Encoding.UTF8.GetBytes(eml.ToString())),
            MimeType = "message/rfc822",
            FileName = $"{context.Model.Id}.eml"
        });
    }
}
