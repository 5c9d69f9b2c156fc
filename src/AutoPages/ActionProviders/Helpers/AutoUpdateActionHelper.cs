/*
 * Supplies the buttons of an update form and runs them. "Update Item" validates, maps the edit
 * model to an update model and saves it. "Cancel" leaves the page. "Delete", added only when the
 * config allows deletes, confirms with the user and removes the item. After a save or a delete,
 * the handlers navigate away and then refresh the menu, in that order. None of these actions is
 * marked primary.
 */
using Torrivo.DependencyInjection;
using Torrivo.Mapping;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using Torrivo.Web.UI.Components.Menus;
using Torrivo.Web.UI.Services;

namespace Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;

public class AutoUpdateActionHelper<TWebEntityConfig, TEditModel, TUpdateModel>
    : BaseAutoEditActionHelper<TWebEntityConfig, TEditModel, TUpdateModel, 
        UpdateModelActionContext<TEditModel>> 
    where TWebEntityConfig : IWebEntityConfig 
    where TEditModel : IEntityEditRetrieveModel
    where TUpdateModel : IEntityUpdateModel
{

    [Inject]
    public required IConfirmationPromptService ConfirmationPromptService { protected get; init; }
    
    [Inject] 
    public IDeleteModelService<TUpdateModel> DeleteService { protected get; init; }

    [Inject]
    public IUpdateModelService<TUpdateModel, TEditModel> UpdateService { protected get; init; }
    
    protected override void InitialiseAutoActions()
    {
        AutoActions = new List<UIAction<UpdateModelActionContext<TEditModel>>>() {
            new UIUpdateAction<TEditModel> { Name = "Update Item",
                ClickHandler = AutoUpdateActionHandler },

            new UIUpdateAction<TEditModel> { Name = "Cancel",
                ClickHandler = AutoCancelActionHandler }
            };
        
        // Delete is added after Cancel, so when deletes are allowed the order is Update Item,
        // Cancel, Delete.
        if (WebEntityConfig.CanDelete)
            AutoActions.Add(new UIUpdateAction<TEditModel> { Name = "Delete",
                ClickHandler = AutoDeleteActionHandler });
    }

    public virtual async Task AutoUpdateActionHandler(UpdateModelActionContext<TEditModel> context)
    {
        
        // Unlike insert, a failed validation returns silently. A null EditContext skips
        // validation.
        if (context.EditContext?.Validate() == false)
        {
            return;
        }

        if (UpdateService == null)
        {
            throw new Exception($"no implementation of {typeof(IUpdateModelService<TUpdateModel, TEditModel>)} found.");
        }
        
        // A null Model throws here, before the update service is called.
        var updateModel = await Mapper.Map<TEditModel, TUpdateModel>(context.Model
            ?? throw new Exception("Update action requires a Model to be in context."));
        
        await UpdateService.Update(updateModel);
        
        NavigateAfterAction();
        
        if (MenuProvider != null)
            await MenuProvider.RefreshMenuModel();

    }

    public virtual async Task AutoDeleteActionHandler(UpdateModelActionContext<TEditModel> context)
    {
        // The service check comes before the prompt, so a missing service fails without asking the
        // user anything.
        if (DeleteService == null)
        {
            throw new Exception($"no implementation of {typeof(IDeleteModelService<TUpdateModel>)} found.");
        }

        var response = await ConfirmationPromptService.Confirm("Delete " + WebEntityConfig.IdentifierUI);

        if (!response)
            return;
        
        // A null Model throws only after the user has confirmed, and before anything is deleted.
        await DeleteService.Delete((context.Model 
            ?? throw new Exception("Update action requires a Model to be in context.")).Id);
        
        // After a delete the user leaves the page, which would otherwise show an item that no
        // longer exists; a single instance has no list to go to, so it goes to the home page.
        if (WebEntityConfig.IsSingleInstance)
            NavigationManager?.NavigateTo("/", false, false);
        else
            NavigateAfterAction();
        
        if (MenuProvider != null)
            await MenuProvider.RefreshMenuModel();
        
    }

}
