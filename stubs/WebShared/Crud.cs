// Stand-in for the maker's Torrivo.Web.Shared assembly: the per-model CRUD service contracts.
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;

namespace Torrivo.Web.Shared.Services.Crud;

/// <summary>
/// Pages of list rows for a filter and order.
/// </summary>
public interface IListModelService<TListModel, TFilterModel>
{
	/// <summary>
	/// Rows from rangeStart up to rangeEnd.
	/// </summary>
	Task<ListResultModel<TListModel>> List(TFilterModel? filter, OrderInfoModel? order, int rangeStart, int rangeEnd);

	/// <summary>
	/// One row again, and whether it still matches the filter. Model is null when the row is gone.
	/// </summary>
	Task<EntityListItem<TListModel>> ListItem(Guid id, TFilterModel? filter);
}

/// <summary>
/// Options for a picker, filtered by keywords.
/// </summary>
public interface ISelectModelService<TSummaryModel>
{
	Task<ListResultModel<TSummaryModel>> GetSelections(KeywordsFilterModel? filter = null, OrderInfoModel? orderBy = null, int? rangeStart = null, int? rangeEnd = null);
}

public interface IDisplayModelService<TDisplayModel>
{
	/// <summary>
	/// The model of a single-instance entity.
	/// </summary>
	Task<TDisplayModel?> Get();

	Task<TDisplayModel?> Get(Guid id);
}

public interface IEditModelCreateService<TEditModel>
{
	/// <summary>
	/// A new model for an insert page to fill in.
	/// </summary>
	Task<TEditModel> CreateEditModel();
}

public interface IEditModelRetrieveService<TEditModel>
{
	/// <summary>
	/// The edit model of a single-instance entity.
	/// </summary>
	Task<TEditModel> GetEditModel();

	Task<TEditModel> GetEditModel(Guid id);
}

public interface IInsertModelService<TUpdateModel, TEditModel>
{
	Task Insert(TUpdateModel model);
}

public interface IUpdateModelService<TUpdateModel, TEditModel>
{
	Task Update(TUpdateModel model);
}

public interface IDeleteModelService<TUpdateModel>
{
	Task Delete(Guid id);
}
