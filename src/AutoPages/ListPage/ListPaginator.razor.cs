/*
 * Renders the footer controls of a pageable list: page buttons, a results range and a page size
 * dropdown. Each is shown under its own condition, and all of them read and drive the cascaded
 * IPageableDataSource. Page changes clear the source and then load the chosen page, while size
 * changes go through the source's ChangePageSize. Either kind of change can also write or strip
 * the "page" query parameter. The two initializer classes that follow read the list's filter and
 * order models from the "filter" and "order" query parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.Modal.Services;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Dialog.Services;
using Torrivo.Web.UI.Popup;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Web.UI.Services.Navigation;
using Torrivo.Web.UI.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListPaginator : ComponentBase
{
    [CascadingParameter]
    public IPageableDataSource PageableDataSource { get; set; }

    [Parameter]
    public List<int> PageSizeOptions { get; set; }

    [Parameter]
    public int VisiblePageRange { get; set; }

    [Parameter]
    public bool BindPageNumberToUri { get; set; } 

    [Parameter]
    public bool ShowPaginatorForSinglePage { get; set; }

    [Parameter]
    public bool ShowPaginator { get; set; }

    [Parameter]
    public bool ShowResultsInfo { get; set; }

    [Parameter]
    public bool ShowPageSizeSelect { get; set; }

    [Parameter]
    public string ResultsPerPageText { get; set; }

    [Parameter]
    public bool PaginationTextIcon { get; set; }
    
    [Inject]
    public required NavigationManager NavigationManager { protected get; init; }
    
    /// <summary>
    /// Taken from the data source once at initialization and afterwards changed only by
    /// ChangePageSize. It therefore follows the dropdown, not size changes made to the source
    /// elsewhere.
    /// </summary>
    private int _pageSize;

    protected override void OnInitialized()
    {
        _pageSize = PageableDataSource.PageSize;
    }

    protected List<int> _pageSizeOptions;

    protected override void OnParametersSet()
    {
        // Rebuilt on every parameter set from a fresh copy, so the caller's PageSizeOptions list
        // is never changed. A null PageSizeOptions gives the current size alone.
        _pageSizeOptions = new List<int>(PageSizeOptions ?? []);
        // Example: options 10, 25 and 50 with a current size of 20 give 10, 20, 25, 50, so the
        // dropdown can show the selected value.
        if (!_pageSizeOptions.Contains(_pageSize))
        {
            _pageSizeOptions.Add(_pageSize);
            _pageSizeOptions.Sort();
        }
    }

    private PopupControl _popupControl;

    private async Task ChangeToPage(int pageNumber)
    {
        // A page change requested while a load is running is dropped, not queued.
        if (PageableDataSource.IsLoading) return;

        PageableDataSource.Clear();
        await PageableDataSource.LoadPage(pageNumber);

        // The URI is updated only after the load finishes, using the page number the paginator
        // reported.
        if (BindPageNumberToUri)
            NavigationManager.UpdateQueryParameter("page", pageNumber);

        // Hiding is skipped when no popup control is held.
        _popupControl?.Hide();
    }

    private async Task ChangePageSize(int pageSize)
    {
        _pageSize = pageSize;
        await PageableDataSource.ChangePageSize(_pageSize);
        // The page parameter is removed rather than updated, so the URI no longer keeps a page
        // number counted under the old size.
        if (BindPageNumberToUri) 
            NavigationManager.RemoveQueryParameter("page");

        _popupControl?.Hide();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "list-paginator");
        builder.AddAttribute(1, "torrivo-list-paginator");

        // With one page or none, the buttons are hidden unless ShowPaginatorForSinglePage is set.
        if (ShowPaginator && (PageableDataSource.TotalPages > 1 || ShowPaginatorForSinglePage))
        {
            if (!PaginationTextIcon)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "paginator");
                builder.AddAttribute(4, "torrivo-list-paginator");
                builder.OpenComponent<Paginator>(5);
                builder.AddComponentParameter(6, "TotalPages", PageableDataSource.TotalPages);
                builder.AddComponentParameter(7, "CurrentPage", PageableDataSource.CurrentPage);
                builder.AddComponentParameter(8, "VisiblePageRange", VisiblePageRange);
                builder.AddComponentParameter(9, "CurrentPageChanged", EventCallback.Factory.Create<int>(this, ChangeToPage));
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                // This branch differs from the one above only in passing < and > as the previous
                // and next button texts.
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "paginator");
                builder.AddAttribute(12, "torrivo-list-paginator");
                builder.OpenComponent<Paginator>(13);
                builder.AddComponentParameter(14, "TotalPages", PageableDataSource.TotalPages);
                builder.AddComponentParameter(15, "CurrentPage", PageableDataSource.CurrentPage);
                builder.AddComponentParameter(16, "CurrentPageChanged", EventCallback.Factory.Create<int>(this, ChangeToPage));
                builder.AddComponentParameter(17, "VisiblePageRange", VisiblePageRange);
                builder.AddComponentParameter(18, "PreviousButtonText", "<");
                builder.AddComponentParameter(19, "NextButtonText", ">");
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        // The range is shown only for multi-page lists whose end is positive. RangeStart gets 1
        // added for display and the end is clamped to the total. For example, RangeStart 20,
        // RangeEnd 30 and 25 items read "Results: 21 -  25 of 25".
        if (PageableDataSource.RangeEnd > 0 && PageableDataSource.TotalPages > 1 && ShowResultsInfo)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "results-info");
            builder.AddAttribute(22, "torrivo-list-paginator");
            builder.OpenElement(23, "span");
            builder.AddAttribute(24, "torrivo-list-paginator");
            builder.AddContent(25, "Results: ");
            builder.AddContent(26, PageableDataSource.RangeStart + 1);
            builder.AddContent(27, " -  ");
            builder.AddContent(28, Math.Min(PageableDataSource.RangeEnd, PageableDataSource.TotalItems));
            builder.AddContent(29, " of ");
            builder.AddContent(30, PageableDataSource.TotalItems);
            builder.CloseElement();
            builder.CloseElement();
        }

        if (ShowPageSizeSelect)
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "page-size");
            builder.AddAttribute(33, "torrivo-list-paginator");
            builder.OpenElement(34, "span");
            builder.AddAttribute(35, "torrivo-list-paginator");
            builder.AddContent(36, ResultsPerPageText);
            builder.CloseElement();
            builder.OpenComponent<DropdownSelect<int>>(38);
            // With AllowEmpty false, no empty entry is offered among the options.
            builder.AddComponentParameter(39, "AllowEmpty", false);
            builder.AddComponentParameter(40, "Options", _pageSizeOptions);
            builder.AddComponentParameter(41, "Value", _pageSize);
            builder.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<int>(this, ChangePageSize));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

public class ListStateFilterInitializer<TListModel, TFilterModel>
{
    [Torrivo.DependencyInjection.Inject]
    public required NavigationManagerSerializer NavigationSerializer { protected get; init; }

    /// <summary>
    /// Can be overridden. The base version deserializes the "filter" query parameter into a
    /// TFilterModel.
    /// </summary>
    public virtual async Task<TFilterModel> InitFilterModel()
    {
        return await NavigationSerializer.GetFromNavigationQuery< TFilterModel>("filter");
    }
}

public class ListStateOrderInitializer<TListModel>
{
    [Torrivo.DependencyInjection.Inject]
    public required NavigationManagerSerializer NavigationSerializer { protected get; init; }

    /// <summary>
    /// Works like the filter initializer, but reads the "order" query parameter into an
    /// OrderInfoModel.
    /// </summary>
    public virtual async Task<OrderInfoModel> InitOrderModel()
    {
        return await NavigationSerializer.GetFromNavigationQuery<OrderInfoModel>("order");
    }
}
