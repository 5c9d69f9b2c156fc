// Stand-in for the product's API server: the logged e-mails from its data, newest first.
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Mailer;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Server;

public class LoggedEmailService(ServerData data) : ILoggedEmailWebService, IListModelService<LoggedEmailSummaryModel, LoggedEmailFilterModel>
{
	public Task<LoggedEmailModel?> GetLoggedEmail(Guid id)
	{
		var email = data.LoggedEmails.FirstOrDefault(e => e.Id == id);
		return Task.FromResult(email == null ? null : ListQuery.Copy<LoggedEmailModel>(email));
	}

	public Task<ListResultModel<LoggedEmailSummaryModel>> List(LoggedEmailFilterModel? filter, OrderInfoModel? order, int rangeStart, int rangeEnd)
	{
		return Task.FromResult(ListQuery.List(Summaries(), ListQuery.KeywordsOf(filter), order, rangeStart, rangeEnd));
	}

	public Task<EntityListItem<LoggedEmailSummaryModel>> ListItem(Guid id, LoggedEmailFilterModel? filter)
	{
		return Task.FromResult(ListQuery.Item(Summaries().FirstOrDefault(e => e.Id == id), filter));
	}

	private IEnumerable<LoggedEmailSummaryModel> Summaries()
	{
		return data.LoggedEmails.OrderByDescending(e => e.CreatedAt).Select(ListQuery.Copy<LoggedEmailSummaryModel>);
	}
}
