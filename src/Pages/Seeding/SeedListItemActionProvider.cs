/*
 * Offers a single Apply Seed action on each row of the available-seed list. ServiceRegistry binds
 * it for AvailableSeedModel list contexts. The handler runs the seeder named by the row through
 * the seed service.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Seeding;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Torrivo.Web.UI.Components.Dialogs.MessageBox;

namespace Torrivo.Web.UI.Pages.Seeding;

public class SeedListItemActionProvider : ActionProvider<ListItemModelActionContext<AvailableSeedModel>>
{
    private List<UIListItemAction<AvailableSeedModel>>? _actions;

    [Inject]
    public required ISeedService _seedService { private get; init; }

    [Inject]
    public required MessageBoxService _messageBoxService { protected get; init; }

    public override async Task<List<UIAction<ListItemModelActionContext<AvailableSeedModel>>>> GetActions(ListItemModelActionContext<AvailableSeedModel> context)
    {
        return new List<UIAction<ListItemModelActionContext<AvailableSeedModel>>>()
        {
            new UIAction<ListItemModelActionContext<AvailableSeedModel>>()
            {
                Name = "Apply Seed",
                Icon = "fas fa-seedling",
                ClickHandler = ApplySeed
            }
        };
    }

    private async Task ApplySeed(ListItemModelActionContext<AvailableSeedModel> context)
    {
        // The message box comes after this await, so it appears only once Seed has returned
        // without throwing. It then names the seeder that completed.
        await _seedService.Seed(context.Model.Name);

        await _messageBoxService.InfoMessageBox($"", $"The seeder {context.Model.Name} has completed", "OK");
    }
}
