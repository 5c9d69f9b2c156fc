/*
 * Builds a whole entity list page from a ListPageConfig. The page content is the child of a
 * CascadingListState, which surrounds the title, actions, filter, order select, items and footer.
 * The config decides which optional parts appear and whether items show as cards. It also picks
 * whether the footer uses infinite scrolling or a paginator with size options. A missing config is
 * replaced by a default one before rendering.
 */
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.AutoPages.Config;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Web.UI.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListPage<TListModel, TFilterModel> : ComponentBase
    where TListModel : IEntityListModel
    where TFilterModel : new()
{
    [Parameter]
    public ListPageConfig PageConfig { get; set; }

    [Parameter]
    public string Identifier { get; set; }

    protected override void OnParametersSet()
    {
        // Runs before every render, so BuildRenderTree can read PageConfig without null checks.
        PageConfig = PageConfig ?? new ListPageConfig();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingListState<TListModel, TFilterModel>>(0);
        // An unset page size (0) leaves the list state's default.
        if (PageConfig.PageSize > 0)
            builder.AddComponentParameter(1, "PageSize", PageConfig.PageSize);
        // The templated child content ignores the data source passed to it and always renders
        // RenderPageContent.
        builder.AddAttribute(2, "ChildContent",
            (RenderFragment<PageableListDataSource<TListModel, TFilterModel>>)(context => RenderPageContent));
        builder.CloseComponent();
    }

    private void RenderPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "torrivo-page");
        builder.AddAttribute(4, "class", "br-list");
        builder.AddAttribute(5, "identifier", Identifier?.cssformat());

        builder.OpenElement(6, "header");
        builder.OpenComponent<ListPageTitle<TListModel>>(7);
        builder.CloseComponent();
        builder.OpenComponent<ListActions<TListModel>>(9);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "content");
        if (PageConfig.ShowFilter)
        {
            builder.OpenComponent<ListFilter<TFilterModel>>(12);
            builder.AddComponentParameter(13, "ShowAllFilterProperties", PageConfig.ShowAllFilterProperties);
            builder.AddComponentParameter(14, "HideIndividualStringFilters", PageConfig.HideStringFilters);
            builder.CloseComponent();
        }
        if (PageConfig.ShowCardViewToggle)
        {
            builder.OpenComponent<ListPageCardViewToggle>(15);
            builder.AddComponentParameter(16, "UseCardView", PageConfig.UseCardView);
            // Writes the toggle's choice back into PageConfig, which is the caller's own object
            // when one was passed. The callback targets this component, so it re-renders and
            // ListItems receives the new view type.
            builder.AddComponentParameter(17, "UseCardViewChanged",
                EventCallback.Factory.Create<bool>(this, value => { PageConfig.UseCardView = value; }));
            builder.CloseComponent();
        }
        if (PageConfig.ShowOrderSelect)
        {
            builder.OpenComponent<ListOrderSelect<TListModel>>(18);
            builder.CloseComponent();
        }
        builder.OpenComponent<ListItems<TListModel>>(19);
        // Without card view, the items get the enum's default value.
        builder.AddComponentParameter(20, "ViewType", PageConfig.UseCardView ? ListItemMode.Card : default(ListItemMode));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(22, "footer");
        // Infinite scrolling replaces the paginator entirely. The size options and visible page
        // range apply only to the paginator branch.
        if (PageConfig.UseInfiniteScrolling)
        {
            builder.OpenComponent<ListInfiniteScroller>(23);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<ListPaginator>(24);
            builder.AddComponentParameter(25, "PageSizeOptions", PageConfig.PageSizeOptions);
            builder.AddComponentParameter(26, "VisiblePageRange", PageConfig.VisiblePageRange);
            builder.AddComponentParameter(30, "ShowPaginator", true);
            builder.AddComponentParameter(31, "ShowResultsInfo", true);
            // The size dropdown appears only when PageSizeOptions is set.
            builder.AddComponentParameter(32, "ShowPageSizeSelect", PageConfig.PageSizeOptions != null);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
