/*
 * Declares the parameters of a list-items component: its view mode, whether to render a header,
 * the cascaded page config and list data source, and an injected property provider. The only logic
 * shown makes the cascaded data source mandatory.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Extensions;
using Torrivo.Web.Shared.Helpers;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.UI.AutoPages.Config;
using Torrivo.Web.UI.AutoPages.ListPage.Services;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public partial class ListItems<TListModel> : ComponentBase, IDisposable where TListModel : IEntityListModel
{
    [CascadingParameter]
    private ListPageConfig _listPageConfig { get; set; }

    [Parameter]
    public ListItemMode ViewType { get; set; }

    [CascadingParameter]
    public IListDataSource<TListModel> DataSource { get; set; }

    [Inject]
    public required IListItemPropertyProvider<TListModel> ListItemPropertyProvider { protected get; set; }

    [Parameter]
    public bool RenderHeader { get; set; } = true;

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // The base call assigns parameters and runs the lifecycle first. The null check follows
        // it, so a page without a cascaded IListDataSource fails with an error that names the
        // required type.
        await base.SetParametersAsync(parameters);

        if (DataSource is null)
        {
            throw new InvalidOperationException($"{GetType()} requires a cascading parameter of type '{nameof(IListDataSource<TListModel>)}'");
        }
    }
}
