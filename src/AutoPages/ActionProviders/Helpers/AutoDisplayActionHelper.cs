/*
 * Builds the default actions for an entity display page: a List action and an Edit action, each
 * added only when the entity config allows it. The first action added is marked primary. Clicking
 * List goes to the entity's list page through PageNavigator, or throws if listing is not enabled.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.Config;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public partial class AutoDisplayActionHelper<TWebEntityConfig, TDisplayModel, TDisplayPage> : BaseAutoActionHelper<TWebEntityConfig, DisplayModelActionContext<TDisplayModel>>
	where TWebEntityConfig : IWebEntityConfig
	where TDisplayModel : IEntityDisplayModel
{
	[Inject]
	public required DisplayPageConfig<TDisplayPage> AutoDisplayPageConfig { protected get; init; }

	protected override void InitialiseAutoActions()
	{
		AutoActions = [];
		// Only the first action added is primary. With CanList and CanUpdate both true, List is
		// primary and Edit is secondary; with only CanUpdate true, Edit is primary.
		var isPrimary = true;
		if (WebEntityConfig.CanList)
		{
			AutoActions.Add(new UIDisplayAction<TDisplayModel>
			                {
				                Name            = "List",
				                Description     = "Go back to list",
				                IsPrimaryAction = isPrimary,
				                ClickHandler    = AutoListActionHandler
			                });
			isPrimary = false;
		}
		if (WebEntityConfig.CanUpdate)
		{
			AutoActions.Add(new UIDisplayAction<TDisplayModel>
			                {
				                Name            = "Edit",
				                Description     = $"Edit {WebEntityConfig.IdentifierUI}",
				                IsPrimaryAction = isPrimary,
				                ClickHandler    = AutoUpdateActionHandler
			                });
			isPrimary = false;
		}
	}

	public virtual Task AutoListActionHandler(DisplayModelActionContext<TDisplayModel> context)
	{
		// Checked again here as well as in InitialiseAutoActions, because this public virtual
		// handler can be called directly; in that case it throws instead of navigating.
		if (WebEntityConfig.CanList)
		{
			// Task.Run runs NavigateToListPage on a thread-pool thread, and the returned task
			// completes when that call finishes.
			return Task.Run(PageNavigator.NavigateToListPage);
		}
		
		throw new Exception(WebEntityConfig.Identifier + " is not configured to have a list page.");
	}
}
