// Stand-in for the product's API server: the seeds from its data, listed and applied.
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Models.Seeding;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Server;

public class SeedService(ServerData data) : ISeedService, IListModelService<AvailableSeedModel, AvailableSeedFilterModel>
{
	/// <summary>
	/// Adds the seed's logged e-mails (sent now) and roles, each under a new id.
	/// </summary>
	public Task Seed(string name)
	{
		var seed = data.Seeds.FirstOrDefault(s => s.Name == name) ?? throw new InvalidOperationException($"There is no seed called '{name}'.");
		foreach (var email in seed.LoggedEmails.Select(ListQuery.Copy<LoggedEmailRecord>))
		{
			email.Id = Guid.NewGuid();
			email.CreatedAt = DateTime.Now;
			data.LoggedEmails.Add(email);
		}
		foreach (var role in seed.Roles.Select(ListQuery.Copy<ApplicationRoleSummaryModel>))
		{
			role.Id = Guid.NewGuid();
			data.Roles.Add(role);
		}
		return Task.CompletedTask;
	}

	public Task<ListResultModel<AvailableSeedModel>> List(AvailableSeedFilterModel? filter, OrderInfoModel? order, int rangeStart, int rangeEnd)
	{
		return Task.FromResult(ListQuery.List(Seeds(), ListQuery.KeywordsOf(filter), order, rangeStart, rangeEnd));
	}

	public Task<EntityListItem<AvailableSeedModel>> ListItem(Guid id, AvailableSeedFilterModel? filter)
	{
		return Task.FromResult(ListQuery.Item(Seeds().FirstOrDefault(s => s.Id == id), filter));
	}

	private IEnumerable<AvailableSeedModel> Seeds() => data.Seeds.Select(s => new AvailableSeedModel { Id = s.Id, Name = s.Name });
}
