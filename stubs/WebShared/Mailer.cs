// Stand-in for the maker's Torrivo.Web.Shared assembly: logged e-mail models and the service that
// reads one logged e-mail.
namespace Torrivo.Web.Shared.Models.Mailer;

/// <summary>
/// A row of the logged e-mail list. Subject comes first, so list cards take it as their title.
/// </summary>
public class LoggedEmailSummaryModel : IEntityListModel
{
	public string Subject { get; set; } = "";

	public string To { get; set; } = "";

	public DateTime CreatedAt { get; set; }

	public Guid Id { get; set; }
}

/// <summary>
/// Filter for the logged e-mail list; it has no criteria of its own in the UI.
/// </summary>
public class LoggedEmailFilterModel
{
}

/// <summary>
/// One logged e-mail in full.
/// </summary>
public class LoggedEmailModel
{
	public DateTime CreatedAt { get; set; }

	public string Subject { get; set; } = "";

	public string To { get; set; } = "";

	public string Body { get; set; } = "";
}

public interface ILoggedEmailWebService
{
	/// <summary>
	/// Null when no logged e-mail has this id.
	/// </summary>
	Task<LoggedEmailModel?> GetLoggedEmail(Guid id);
}
