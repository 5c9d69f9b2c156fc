/*
 * Code-behind for an authorised page that lists logged email summaries through an injected
 * pageable list data source.
 */
using Torrivo.Web.Shared.Models.Mailer;
using Torrivo.Web.UI.AutoPages.ListPage;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Pages.Mailer
{
    [Authorize]
    public partial class LoggedMailListPage
    {
        [Inject]
        private PageableListDataSource<LoggedEmailSummaryModel, LoggedEmailFilterModel> listDataSource { get; set; } = null!;

        protected override Task OnInitializedAsync()
        {
            // A page size of int.MaxValue makes page 1 request rangeStart 0 to rangeEnd
            // int.MaxValue, so the whole list loads as one page.
            return listDataSource.Initialise(pageSize: int.MaxValue);
        }
    }
}
