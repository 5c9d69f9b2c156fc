/*
 * Base for edit-form action bars that builds its action context from Model and the cascaded
 * EditContext unless an ActionContext is supplied. It refreshes the actions and re-renders on
 * every field change in the form. The field-changed handler is attached in OnInitialized and
 * detached in Dispose, and neither happens when no EditContext cascades.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.AutoPages.Actions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Torrivo.Utilities;

namespace Torrivo.Web.UI.AutoPages.EditPage;


public abstract class BaseEditActions<TModelActionContext, TModel> : AutoActions<TModelActionContext>, IDisposable
	where TModelActionContext : BaseEditModelActionContext<TModel>, new()
	where TModel : IEntityModel
{
	[Parameter, EditorRequired] public TModel Model { get; set; } = default!;
	
	[CascadingParameter]
	public EditContext? EditContext { get; set; } = default!;

	protected override void OnInitialized()
	{
		if (EditContext is not null)
			EditContext.OnFieldChanged += OnEditContextFieldChanged;
	}

	protected override string CssClass()
	{
		return "edit " + typeof(TModel).Name.cssformat();
	}

	protected override void SetActionContext()
	{
		_actionContext = ActionContext
		                 ?? new TModelActionContext { Model = Model, EditContext = EditContext };
	}

	private void OnEditContextFieldChanged(object? sender, FieldChangedEventArgs args)
	{
		// The handler is synchronous, so the refresh runs without being awaited, and
		// StateHasChanged follows only once RefreshActions completes.
		_ = RefreshActionsAndReRender();
	}

	private async Task RefreshActionsAndReRender()
	{
		await RefreshActions();
		StateHasChanged();
	}

	public void Dispose()
	{
		if (EditContext is not null)
			EditContext.OnFieldChanged -= OnEditContextFieldChanged;
	}
}
