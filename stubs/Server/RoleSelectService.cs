// Stand-in for the product's API server: the application roles from its data, for pickers.
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Server;

public class RoleSelectService(ServerData data) : ISelectModelService<ApplicationRoleSummaryModel>
{
	public Task<ListResultModel<ApplicationRoleSummaryModel>> GetSelections(KeywordsFilterModel? filter = null, OrderInfoModel? orderBy = null, int? rangeStart = null, int? rangeEnd = null)
	{
		return Task.FromResult(ListQuery.List(data.Roles, filter?.Keywords, orderBy, rangeStart, rangeEnd, "Name"));
	}
}
