// Stand-in for the product's API server: the CRUD services of one kind of entity, over records
// kept in memory. The entity's models (list, display, edit, update, summary) are copied from and
// to one stored record type by property name.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Paging;
using Torrivo.Web.Shared.Services.Crud;

namespace Torrivo.Server;

public class InMemoryEntityService<TRecord, TList, TFilter, TDisplay, TEdit, TUpdate, TSummary>(List<TRecord> records)
	: IListModelService<TList, TFilter>, IDisplayModelService<TDisplay>, IEditModelCreateService<TEdit>, IEditModelRetrieveService<TEdit>,
	IInsertModelService<TUpdate, TEdit>, IUpdateModelService<TUpdate, TEdit>, IDeleteModelService<TUpdate>, ISelectModelService<TSummary>
	where TRecord : class, IEntityModel
	where TEdit : new()
{
	public Task<ListResultModel<TList>> List(TFilter? filter, OrderInfoModel? order, int rangeStart, int rangeEnd)
	{
		return Task.FromResult(ListQuery.List(records.Select(ListQuery.Copy<TList>), ListQuery.KeywordsOf(filter), order, rangeStart, rangeEnd));
	}

	public Task<EntityListItem<TList>> ListItem(Guid id, TFilter? filter)
	{
		return Task.FromResult(ListQuery.Item(Find(id) is { } record ? ListQuery.Copy<TList>(record) : default, filter));
	}

	/// <summary>
	/// The single instance: the first record.
	/// </summary>
	public Task<TDisplay?> Get() => Task.FromResult(records.Count > 0 ? ListQuery.Copy<TDisplay>(records[0]) : default);

	public Task<TDisplay?> Get(Guid id) => Task.FromResult(Find(id) is { } record ? ListQuery.Copy<TDisplay>(record) : default);

	public Task<TEdit> CreateEditModel() => Task.FromResult(new TEdit());

	public Task<TEdit> GetEditModel() => Task.FromResult(records.Count > 0 ? ListQuery.Copy<TEdit>(records[0]) : new TEdit());

	public Task<TEdit> GetEditModel(Guid id)
	{
		return Task.FromResult(ListQuery.Copy<TEdit>(Find(id) ?? throw new KeyNotFoundException($"No {typeof(TRecord).Name} has the id {id}.")));
	}

	/// <summary>
	/// Stores the model as a new record, under a new id unless it carries one.
	/// </summary>
	public Task Insert(TUpdate model)
	{
		var record = ListQuery.Copy<TRecord>(model!);
		if (record.Id == Guid.Empty)
		{
			typeof(TRecord).GetProperty(nameof(IEntityModel.Id))!.SetValue(record, Guid.NewGuid());
		}
		records.Add(record);
		return Task.CompletedTask;
	}

	/// <summary>
	/// Overwrites the properties the model has on the record with the model's Id.
	/// </summary>
	public Task Update(TUpdate model)
	{
		var id = model!.GetType().GetProperty(nameof(IEntityModel.Id))?.GetValue(model) as Guid? ?? Guid.Empty;
		var index = records.FindIndex(r => r.Id == id);
		if (index < 0)
		{
			throw new KeyNotFoundException($"No {typeof(TRecord).Name} has the id {id}.");
		}
		records[index] = ListQuery.Merge(records[index], model);
		return Task.CompletedTask;
	}

	public Task Delete(Guid id)
	{
		records.RemoveAll(r => r.Id == id);
		return Task.CompletedTask;
	}

	public Task<ListResultModel<TSummary>> GetSelections(KeywordsFilterModel? filter = null, OrderInfoModel? orderBy = null, int? rangeStart = null, int? rangeEnd = null)
	{
		return Task.FromResult(ListQuery.List(records.Select(ListQuery.Copy<TSummary>), filter?.Keywords, orderBy, rangeStart, rangeEnd, "Name"));
	}

	private TRecord? Find(Guid id) => records.FirstOrDefault(r => r.Id == id);
}

public static class InMemoryEntityServiceCollectionExtensions
{
	/// <summary>
	/// Registers the CRUD, list and select services of one entity, over the records listed in the
	/// given configuration section (an array of TRecord).
	/// </summary>
	public static IServiceCollection AddInMemoryEntity<TRecord, TList, TFilter, TDisplay, TEdit, TUpdate, TSummary>(this IServiceCollection services, IConfiguration records)
		where TRecord : class, IEntityModel
		where TEdit : new()
	{
		var service = new InMemoryEntityService<TRecord, TList, TFilter, TDisplay, TEdit, TUpdate, TSummary>(records.Get<List<TRecord>>() ?? new());
		services.AddSingleton<IListModelService<TList, TFilter>>(service);
		services.AddSingleton<IDisplayModelService<TDisplay>>(service);
		services.AddSingleton<IEditModelCreateService<TEdit>>(service);
		services.AddSingleton<IEditModelRetrieveService<TEdit>>(service);
		services.AddSingleton<IInsertModelService<TUpdate, TEdit>>(service);
		services.AddSingleton<IUpdateModelService<TUpdate, TEdit>>(service);
		services.AddSingleton<IDeleteModelService<TUpdate>>(service);
		services.AddSingleton<ISelectModelService<TSummary>>(service);
		return services;
	}
}
