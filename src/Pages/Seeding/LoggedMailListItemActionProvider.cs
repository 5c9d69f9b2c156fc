/*
 * Supplies two row actions for logged email list items, labelled Download Eml and View Content.
 * Each GetActions call builds a new list, and each handler receives the context of the row that
 * was clicked.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.UI.AutoPages.ActionProviders;
using Microsoft.AspNetCore.Components;
using Torrivo.Web.Shared.Models.Mailer;

namespace Torrivo.Web.UI.Pages.Seeding;

public partial class LoggedMailListItemActionProvider : ActionProvider<ListItemModelActionContext<LoggedEmailSummaryModel>>
{
    /// <summary>
    /// Fully qualified because both Torrivo.DependencyInjection and Microsoft.AspNetCore.Components
    /// declare an Inject attribute.
    /// </summary>
    [Torrivo.DependencyInjection.Inject]
    public required NavigationManager _navMgr{ protected get; init;}

    public override async Task<List<UIAction<ListItemModelActionContext<LoggedEmailSummaryModel>>>> GetActions(ListItemModelActionContext<LoggedEmailSummaryModel> context)
    {
        return new List<UIAction<ListItemModelActionContext<LoggedEmailSummaryModel>>>()
        {
            new UIAction<ListItemModelActionContext<LoggedEmailSummaryModel>>()
            {
                Name = "Download Eml",
                Icon = "fas fa-download",
                ClickHandler = DownloadEml
            },
            new UIAction<ListItemModelActionContext<LoggedEmailSummaryModel>>()
            {
                Name = "View Content",
                Icon = "fas fa-eye",
                ClickHandler = ViewContent
            }
        };
    }

    private Task ViewContent(ListItemModelActionContext<LoggedEmailSummaryModel> context)
    {
        // Builds the path from the row's Id. It matches LoggedMailPage's route, whose
        // {emailId:guid} constraint must accept that Id for the page to be found.
        _navMgr.NavigateTo($"/loggedemail/{context.Model.Id}");
        return Task.CompletedTask;
    }
}
