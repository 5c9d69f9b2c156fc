/*
 * Builds the per-row actions of a list page and runs them. The three-parameter class offers
 * Display and Update, each gated by a permission on the entity config. The four-parameter class
 * runs that setup first and then appends Delete, so Delete is always last and never primary.
 * Display and Update either open a modal and then update just that row, or navigate to the item's
 * page. Delete asks for confirmation before removing the item, refreshing the menu and reloading
 * the list.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using Torrivo.Web.UI.AutoPages.Config;
using Torrivo.Web.UI.Components.Menus;
using Torrivo.Web.UI.Services;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public class AutoListItemActionHelper<TWebEntityConfig, TListModel, TListPage> :
    BaseAutoActionHelper<TWebEntityConfig, ListItemModelActionContext<TListModel>> 
    where TWebEntityConfig : IWebEntityConfig
    where TListModel : IEntityListModel
{
    [Inject]
    public required ListPageConfig<TListPage> AutoListPageConfig { protected get; init; }

    protected override void InitialiseAutoActions()
    {
        AutoActions = new List<UIAction<ListItemModelActionContext<TListModel>>>();

        // Tracks whether an action has been added yet, so only the first one added is marked
        // primary. For example, with CanView false and CanUpdate true, Update becomes primary.
        var firstAction = true;
        
        if (WebEntityConfig.CanView)
        {
            AutoActions.Add(new UIListItemAction<TListModel>() { 
                    Name = "Display",
                    Description = "Display " + WebEntityConfig.IdentifierUI,
                    Icon = "far fa-eye",
                    IsPrimaryAction = firstAction,
                    ClickHandler = AutoViewActionHandler
                });
            firstAction = false;
        }

        if (WebEntityConfig.CanUpdate) { 
            AutoActions.Add(new UIListItemAction<TListModel>() {
                    Name = "Update",
                    Description = "Update " + WebEntityConfig.IdentifierUI,
                    Icon = "fas fa-edit",
                    IsPrimaryAction = firstAction,
                    ClickHandler = AutoUpdateActionHandler
                });
            firstAction = false;
        }

    }

    public virtual async Task AutoViewActionHandler(ListItemModelActionContext<TListModel> context)
    {
        if (AutoListPageConfig.UseModalDisplay)
        {
            await PageNavigator.ShowDisplayPageModal(context.Model.Id);
            // Once the modal task completes, this row's id is passed to the data source rather
            // than reloading the whole list. Navigation leaves the list, so that branch skips this
            // step.
            await context.DataSource.NotifyUpdate(context.Model.Id);
        }
        else
        {
            PageNavigator.NavigateToDisplayPage(context.Model.Id);
        }
        
    }

    public virtual async Task AutoUpdateActionHandler(ListItemModelActionContext<TListModel> context)
    {
        if (AutoListPageConfig.UseModalDisplay)
        {
            await PageNavigator.ShowUpdatePageModal(context.Model.Id);
            await context.DataSource.NotifyUpdate(context.Model.Id);
        }
        else
        {
            PageNavigator.NavigateToUpdatePage(context.Model.Id);
        }
    }

}

public class AutoListItemActionHelper<TWebEntityConfig, TListModel, TUpdateModel, TListPage> : 
    AutoListItemActionHelper<TWebEntityConfig, TListModel, TListPage>
    where TWebEntityConfig : IWebEntityConfig
    where TListModel : IEntityListModel
    where TUpdateModel : IEntityUpdateModel
{
    [Inject]
    public required IConfirmationPromptService ConfirmationPromptService { protected get; init; }
    
    [Inject] 
    public IDeleteModelService<TUpdateModel> DeleteService { protected get; init; }

    protected override void InitialiseAutoActions()
    {
        // This call must come first, because it assigns the AutoActions list that Delete is
        // appended to.
        base.InitialiseAutoActions();

        if (WebEntityConfig.CanDelete) { 
            AutoActions.Add(new UIListItemAction<TListModel>() {
                    Name = "Delete",
                    Description = "Delete " + WebEntityConfig.IdentifierUI,
                    Icon = "fas fa-trash", 
                    ClickHandler = AutoDeleteActionHandler
                });
        }
    }

    public virtual async Task AutoDeleteActionHandler(ListItemModelActionContext<TListModel> context)
    {
        var response = await ConfirmationPromptService.Confirm("Delete " + WebEntityConfig.IdentifierUI);

        // A declined prompt ends the handler with nothing deleted.
        if (!response)
            return; 
        
        await DeleteService
            .Delete(context.Model.Id);

        if (MenuProvider != null)
            await MenuProvider.RefreshMenuModel();

        // The whole list is reloaded rather than notifying one id, because the row is gone.
        await context.DataSource.Refresh();    
    }

}
