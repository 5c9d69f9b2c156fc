// Stand-in for the product's API server: the data it serves, as the host hands it over in the
// "StandInServer" configuration section.
using Microsoft.Extensions.Configuration;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Mailer;
using Torrivo.Web.Shared.Models.Notifications;
using Torrivo.Web.Shared.Models.Seeding;
using Torrivo.Web.Shared.Models.Users;

namespace Torrivo.Server;

public class ServerData
{
	public const string SectionName = "StandInServer";

	public List<LoggedEmailRecord> LoggedEmails { get; set; } = new();

	public List<CountryRecord> Countries { get; set; } = new();

	public List<ApplicationRoleSummaryModel> Roles { get; set; } = new();

	public List<UserRecord> Users { get; set; } = new();

	public List<SeedRecord> Seeds { get; set; } = new();

	public List<NotificationModel> Notifications { get; set; } = new();

	/// <summary>
	/// The data in the section; seeds without an Id get a new one.
	/// </summary>
	public static ServerData Load(IConfiguration configuration)
	{
		var data = configuration.GetSection(SectionName).Get<ServerData>() ?? new();
		foreach (var seed in data.Seeds.Where(s => s.Id == Guid.Empty))
		{
			seed.Id = Guid.NewGuid();
		}
		return data;
	}
}

public class LoggedEmailRecord : LoggedEmailModel
{
	public Guid Id { get; set; }
}

public class CountryRecord : CountryModel
{
	public List<StateModel> States { get; set; } = new();
}

/// <summary>
/// A user; Id is the tenant management user id that avatars are looked up by.
/// </summary>
public class UserRecord : UserModel
{
	public Guid Id { get; set; }
}

/// <summary>
/// A seed and the items it adds.
/// </summary>
public class SeedRecord : AvailableSeedModel
{
	public List<LoggedEmailRecord> LoggedEmails { get; set; } = new();

	public List<ApplicationRoleSummaryModel> Roles { get; set; } = new();
}
