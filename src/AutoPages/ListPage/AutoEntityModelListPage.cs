/*
 * Authorized list page that resolves its list configuration and renders an inner ListPage with it.
 * Each time parameters arrive it copies them onto its own properties, picks the configuration,
 * then runs the base lifecycle. Rendering hands the identifier and the chosen configuration to the
 * child ListPage.
 */
using Torrivo.Web.UI.AutoPages.Config;
using Torrivo.Web.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class AutoEntityModelListPage<TListModel, TFilterModel> : BaseAutoPage
    where TListModel : IEntityListModel
    where TFilterModel : new()
{
    [Parameter]
    public ListPageConfig? PageConfig { get; set; }

    [Inject]
    public required IServiceProvider Services { protected get; init; }

    protected ListPageConfig? _config;

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);

        // Without a PageConfig parameter, the config registered for this page type is used.
        _config = PageConfig ?? (ListPageConfig?)Services.GetService(typeof(ListPageConfig<>).MakeGenericType(GetType()));

        // Empty parameters are passed because the properties were already assigned above, so the
        // base does not apply them a second time.
        await base.SetParametersAsync(ParameterView.Empty);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ListPage<TListModel, TFilterModel>>(0);
        builder.AddComponentParameter(1, "Identifier", AutoPageIdentifier);
        // Null when no PageConfig was given and none is registered for this page type.
        builder.AddComponentParameter(2, "PageConfig", _config);
        builder.CloseComponent();
    }
}
