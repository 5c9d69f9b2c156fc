/*
 * Holds the injected navigator, entity config and menu provider that every action helper shares,
 * and builds each helper's action list lazily. GetActions calls the derived InitialiseAutoActions
 * only while AutoActions is null, then returns the same cached list on every later call.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.UI.Components.Menus;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public abstract class BaseAutoActionHelper<TWebEntityConfig, TActionContext> 
    where TWebEntityConfig : IWebEntityConfig 
    where TActionContext : IActionContext
{
    [Inject]
    public required IAutoPageNavigator<TWebEntityConfig> PageNavigator { protected get; init; }
    
    [Inject]
    public required TWebEntityConfig WebEntityConfig { protected get; init; }

    [Inject]
    public required IMenuModelProvider MenuProvider { protected get; init; }
    
    
    protected List<UIAction<TActionContext>>? AutoActions { get; set; }


    protected abstract void InitialiseAutoActions();
    
    public virtual List<UIAction<TActionContext>> GetActions()
    {
        if (AutoActions == null)
        {
            InitialiseAutoActions();
        }
        
        // A derived InitialiseAutoActions that leaves AutoActions null makes this throw.
        return AutoActions ?? throw new Exception("AutoActions list should not be null after InitialiseAutoActions is called.");
    }

}
