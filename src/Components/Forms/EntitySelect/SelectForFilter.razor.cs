/*
 * Keyword search input for a pageable data source cascaded from an ancestor. When TFilterModel is
 * a KeywordsFilterModel, the input receives focus after the first render. Each change event
 * refreshes the source with a new keywords filter, unless a load is still running, in which case
 * that input is dropped.
 */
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
public partial class SelectForFilter<TSummaryModel, TFilterModel> : ComponentBase where TSummaryModel : IEntitySummaryModel where TFilterModel : new()
{
    [CascadingParameter] private PageableSelectDataSource<TSummaryModel> DataSource { get; set; }
    private ElementReference searchInputReference;

    /// <summary>
    /// True for KeywordsFilterModel itself and for any type derived from it.
    /// </summary>
    private bool IsKeywordsFilter() => typeof(TFilterModel).IsAssignableTo(typeof(KeywordsFilterModel));

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender && IsKeywordsFilter())
        {
            await searchInputReference.FocusAsync();
        }
    }

    private async Task OnSearchChange(ChangeEventArgs args)
    {
        // We don't want to refresh if data is loading, this is the equivalent of "debouncing" or throttling the input
        if (!DataSource.IsLoading)
        {
            // The interpolation turns a null event value into an empty string, so Refresh then
            // receives empty keywords.
            var searchValue = $"{args.Value}";
            await DataSource.Refresh(new KeywordsFilterModel { Keywords = searchValue });
        }

    }
}
