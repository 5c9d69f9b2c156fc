/*
 * Builds the toolbar actions of a list page. There is one primary "Create New" button, added only
 * when the entity config allows inserts, so the list can be empty. Its handler either opens the
 * insert form as a modal or navigates to the insert page, as the list page config decides.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.Config;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public class AutoListActionHelper<TWebEntityConfig, TListModel, TListPage> :
        BaseAutoActionHelper<TWebEntityConfig, 
            ListActionContext<TListModel>> 
    where TWebEntityConfig : IWebEntityConfig
    where TListModel : IEntityModel
{

    [Inject]
    public required ListPageConfig<TListPage> AutoListPageConfig { protected get; init; }

    protected override void InitialiseAutoActions()
    {
        AutoActions = new List<UIAction<ListActionContext<TListModel>>>();
        
        if (WebEntityConfig.CanInsert)
            AutoActions.Add(new UIListAction<TListModel>() {
                    Name = "Create New",
                    Icon = "fa-solid fa-plus",
                    IsPrimaryAction = true,
                    ClickHandler = AutoInsertActionHandler
                });
    }

    public virtual async Task AutoInsertActionHandler(ListActionContext<TListModel> context)
    {
        if (AutoListPageConfig.UseModalDisplay)
        {
            await PageNavigator.ShowInsertPageModal();
            // In modal mode the list stays on screen, so once the modal task completes the whole
            // data source is reloaded to pick up a new item. The navigation branch needs no
            // refresh.
            await context.DataSource.Refresh();
        }
        else
        {
            PageNavigator.NavigateToInsertPage();
        }
    }

}
