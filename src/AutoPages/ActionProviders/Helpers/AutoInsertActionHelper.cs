/*
 * Supplies the two buttons of an insert form and runs the save. The primary "Add Item" validates
 * the edit context, maps the edit model to an update model, inserts it, then leaves the page and
 * refreshes the menu. "Cancel" only leaves the page. Both buttons leave through the inherited
 * NavigateAfterAction.
 */
using Torrivo.DependencyInjection;
using Torrivo.Mapping;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using Torrivo.Web.UI.Components.Menus;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public class AutoInsertActionHelper<TWebEntityConfig, TEditModel, TUpdateModel>
    : BaseAutoEditActionHelper<TWebEntityConfig, TEditModel, TUpdateModel, InsertModelActionContext<TEditModel>> 
    where TWebEntityConfig : IWebEntityConfig
    where TEditModel : IEntityEditRetrieveModel 
    where TUpdateModel : IEntityUpdateModel 
{

    [Inject] 
    public IInsertModelService<TUpdateModel, TEditModel> InsertService { protected get; init; }
    
    protected override void InitialiseAutoActions()
    {
        AutoActions = new List<UIAction<InsertModelActionContext<TEditModel>>>() {
            new UIInsertAction<TEditModel> { Name = "Add Item",
                ClickHandler = AutoInsertActionHandler, IsPrimaryAction = true },

            new UIInsertAction<TEditModel> { Name = "Cancel",
                ClickHandler = AutoCancelActionHandler },
        };
    }

    public virtual async Task AutoInsertActionHandler(InsertModelActionContext<TEditModel> context)
    {
        // A null context or EditContext makes this comparison false, so validation is skipped
        // rather than failed.
        if (context?.EditContext?.Validate() == false)
        {
            
            Console.WriteLine($"{typeof(TEditModel)} did not pass validation");
            
            return;
        }

        if (InsertService == null)
        {
            throw new Exception($"no implementation of {typeof(IInsertModelService<TUpdateModel, TEditModel>)} found.");
        }

        // Mapping is awaited because it returns a task. A null Model throws here, before anything
        // is inserted.
        var updateModel = await Mapper.Map<TEditModel, TUpdateModel>(context.Model
                                                                     ?? throw new Exception("Insert action requires a Model to be in context."));

        await InsertService.Insert(updateModel);

        // Navigation starts before the menu refresh is awaited, so the page change happens even if
        // the refresh later throws.
        NavigateAfterAction();
        
        if (MenuProvider != null)
            await MenuProvider.RefreshMenuModel();
    }

}
