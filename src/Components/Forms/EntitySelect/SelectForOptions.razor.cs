/*
 * Renders the options of a cascaded pageable data source, with an optional null option and its
 * text plus item and empty templates. Initialisation fails immediately when no data source is
 * cascaded.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
namespace Torrivo.Web.UI.Components.Forms.EntitySelect;

[Authorize]
public partial class SelectForOptions<TSummaryModel> : ComponentBase where TSummaryModel : IEntitySummaryModel
{
    [CascadingParameter] private PageableSelectDataSource<TSummaryModel> DataSource { get; set; }
    [Parameter] public bool RenderNullOption { get; set; }
    [Parameter] public string NullOptionText { get; set; } = "-";
    [Parameter] public RenderFragment EmptyItemTemplate { get; set; }
    [Parameter] public RenderFragment<TSummaryModel> ItemTemplate { get; set; }

    protected override void OnInitialized()
    {
        // The ancestor must cascade a PageableSelectDataSource of the same TSummaryModel;
        // otherwise the parameter stays null and this throws.
        if (DataSource is null)
            throw new Exception($"{GetType()} requires a cascading parameter of type {typeof(PageableSelectDataSource<TSummaryModel>)}");
    }
}
