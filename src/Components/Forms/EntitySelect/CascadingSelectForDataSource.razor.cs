/*
 * Wraps an injected pageable select data source and hands it to ChildContent as that fragment's
 * argument. On initialisation it subscribes to the source's PropertyChanged and loads the first
 * page with PageSize and PageNumber. Each change notification from the source re-renders this
 * component, and Dispose removes the handler again.
 */
using System.ComponentModel;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Torrivo.Web.UI.Components.Forms.EntitySelect;

[Authorize]
public partial class CascadingSelectForDataSource<TSummaryModel> : ComponentBase, IDisposable where TSummaryModel : IEntitySummaryModel
{
    [Inject] public required PageableSelectDataSource<TSummaryModel> SelectDataSource { protected get; init; }

    [Parameter] public int PageSize { get; set; } = 25;
    [Parameter] public int PageNumber { get; set; } = 1;

    [Parameter, EditorRequired] public RenderFragment<PageableSelectDataSource<TSummaryModel>> ChildContent { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before Initialise means any notification raised during the first load
        // already triggers a re-render.
        SelectDataSource.PropertyChanged += HandleDatasourceChanged;

        await SelectDataSource.Initialise(PageSize, PageNumber, null, null);
    }

    protected override async Task OnParametersSetAsync()
    {
        // The source is resized only when the values differ, e.g. a parent switching PageSize from
        // 25 to 50; equal values cause no reload.
        if (SelectDataSource.PageSize != PageSize)
        {
            await SelectDataSource.ChangePageSize(PageSize);
        }
        await base.OnParametersSetAsync();
    }

    private void HandleDatasourceChanged(object sender, PropertyChangedEventArgs args) => StateHasChanged();

    public void Dispose()
    {
        SelectDataSource.PropertyChanged -= HandleDatasourceChanged;
    }
}
