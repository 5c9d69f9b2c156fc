/*
 * Action contexts for list rows, whole lists and display pages, each carrying the data source its
 * actions work with. ListActionContext has no model and no IEntityModel constraint.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Services.DataSource;

using Microsoft.AspNetCore.Components.Forms;

namespace Torrivo.Web.UI.AutoPages.ActionProviders;

public class ListItemModelActionContext<TModel> : ModelActionContext<TModel>
	where TModel : IEntityModel
{
	public IUpdateableDataSource? DataSource { get; set; }
}

public class ListActionContext<TModel> : IActionContext
{
    public IListDataSource<TModel>? DataSource { get; set; }
}

public class DisplayModelActionContext<TModel> : ModelActionContext<TModel>
	where TModel : IEntityModel
{
	public DisplayDataSource<TModel>? DataSource { get; set; }
}
