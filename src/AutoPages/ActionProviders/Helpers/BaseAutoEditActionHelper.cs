using Torrivo.DependencyInjection;
using Torrivo.Mapping;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

/// <summary>
/// Shared base for insert and update helpers, adding model mapping and post-action navigation.
/// </summary>
public abstract class BaseAutoEditActionHelper<TWebEntityConfig, TEditModel, TUpdateModel, TContext> :
    BaseAutoActionHelper<TWebEntityConfig, TContext> 
    where TWebEntityConfig : IWebEntityConfig
    where TEditModel : IEntityEditRetrieveModel
    where TUpdateModel : IEntityUpdateModel
    where TContext : IModelActionContext<TEditModel>
{
    
    [Inject] 
    public required TorrivoMapper Mapper { protected get; init; }
        
    [Inject]
    public required Microsoft.AspNetCore.Components.NavigationManager NavigationManager { protected get; init; }
    
    public virtual Task AutoCancelActionHandler(TContext context)
    {
        // Cancel only navigates away and discards unsaved edits.
        return Task.Run(NavigateAfterAction);
    }
    
    /// <summary>
    /// Order of targets: the single instance's display page when viewable, otherwise the list page
    /// when listable, otherwise the home page.
    /// </summary>
    protected virtual void NavigateAfterAction()
    {
        // Only try displaying a single instance if user can view single instances.
        if (WebEntityConfig.IsSingleInstance)
        {
            if (WebEntityConfig.CanView)
            {
                PageNavigator.NavigateToDisplayPage();
                return;
            }
        }
        
        // Only try displaying a list if it's possible to have a list. 
        if (!WebEntityConfig.IsSingleInstance)
        {
            if (WebEntityConfig.CanList)
            {
                PageNavigator.NavigateToListPage();
                return;
            }
        }
        
        // If cannot nav to anything else, revert to home page.
        NavigationManager?.NavigateTo("/", false, false);
    }
    
}
