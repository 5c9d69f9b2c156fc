/*
 * Action bar for a display page. When no ActionContext is passed, it builds a
 * DisplayModelActionContext from its Model parameter and the cascaded DisplayDataSource. It adds a
 * CSS class made from the model type name.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.Actions;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Utilities;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.AutoPages.DisplayPage;

public class DisplayActions<TModel> : AutoActions<DisplayModelActionContext<TModel>> where TModel : IEntityModel
{
	/// <summary>
	/// The model being displayed
	/// </summary>
	[Parameter, EditorRequired]
	public TModel Model { get; set; }
	[CascadingParameter]
	public DisplayDataSource<TModel>? DataSource { get; set; }

	
	protected override string CssClass() => $"display {typeof(TModel).Name.cssformat()}";
	
	protected override void SetActionContext()
	{
		// This runs on every parameter pass, after binding, so Model is already set. A new context
		// is therefore built on each pass and handed to the buttons, but the action list is still
		// the one fetched on initialisation.
		_actionContext = ActionContext is not null ? ActionContext : new DisplayModelActionContext<TModel>()
		                                                             {
			                                                             Model      = Model,
			                                                             DataSource = DataSource
		                                                             };
	}
}
