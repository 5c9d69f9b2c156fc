/*
 * Action bar for a list of TModel entities: it adds the model's type name to its CSS class and,
 * unless an ActionContext is supplied, builds a list action context around the cascaded data
 * source.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.Actions;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.AutoPages.ListPage;

public class ListActions<TModel> : AutoActions<ListActionContext<TModel>> where TModel : IEntityModel
{
	[CascadingParameter] public IDataSource? DataSource { get; set; }

	protected override string CssClass() => $"list {typeof(TModel).Name.cssformat()}";

	protected override void SetActionContext()
	{
		_actionContext = ActionContext ?? new ListActionContext<TModel> { DataSource = (IListDataSource<TModel>)DataSource! };
	}
}
