/*
 * Action bar for a single list item: it adds the model type name to its CSS class and, unless an
 * ActionContext is supplied, builds one from the Model parameter and the cascaded updateable data
 * source, which may be null.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.Actions;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.AutoPages.ListPage;

public class ListItemActions<TModel> : AutoActions<ListItemModelActionContext<TModel>> where TModel : IEntityModel
{
	[Parameter][EditorRequired] public TModel Model { get; set; }

	[CascadingParameter] public IUpdateableDataSource? DataSource { get; set; }

	protected override string CssClass() => $"list-item {typeof(TModel).Name.cssformat()}";

	protected override void SetActionContext()
	{
		_actionContext = ActionContext ?? new ListItemModelActionContext<TModel>
		{
			Model = Model,
			DataSource = DataSource
		};
	}
}
