/*
 * Renders a filter form for a cascaded searchable data source. It shows a keyword search bar when
 * the filter is a KeywordsFilterModel, optionally one form field per displayable filter property,
 * and a separate Search button when the search bar has none. Submitting the form writes the
 * current filter into the navigation query under "filter" and then refreshes the data source. The
 * property list and the button choice are computed once at initialization, so later changes to
 * ShowAllFilterProperties or HideIndividualStringFilters do not update them.
 */
using System.Reflection;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Web.UI.Services.Navigation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.ListPage;

[Authorize]
public class ListFilter<TFilterModel>
	: ComponentBase
{
	[Inject] public required NavigationManagerSerializer NavigationManagerSerializer { protected get; init; }

	[Inject] public required ModelPropertyDisplayProvider<TFilterModel> ModelPropertyDisplayProvider { protected get; init; }

	[Inject] public required NavigationManager NavigationManager { protected get; init; }

	[Parameter] public EventCallback<TFilterModel> OnSearch { get; set; }

	[Parameter] public bool ShowAllFilterProperties { get; set; } = false;

	[Parameter] public bool HideIndividualStringFilters { get; set; } = false;

	[CascadingParameter] protected ISearchableDataSource<TFilterModel>? DataSource { get; set; }

	protected List<PropertyInfo> _filterProperties = new();
	protected bool _includeButtonSearchBar = false;

	protected override void OnParametersSet()
	{
		// Checked on every parameter set, so the non-null assertions on DataSource later in this
		// component hold.
		if (this.DataSource is null)
		{
			throw new Exception($"ListFilter requires a cascading {nameof(ISearchableDataSource<TFilterModel>)}.");
		}
	}

	protected override void OnInitialized()
	{
		// Keywords is never given its own field, and string properties are left out only when
		// HideIndividualStringFilters is set.
		this._filterProperties = ModelPropertyDisplayProvider.GetDisplayProperties()
			.Where(p => p.Name != "Keywords")
			.Where(p => p.PropertyType != typeof(string) || !this.HideIndividualStringFilters)
			.ToList();

		// The search bar carries its own button unless all properties are shown and at least one
		// exists. For example, ShowAllFilterProperties true with two properties gives false, so
		// the separate Search button is rendered instead.
		_includeButtonSearchBar = !_filterProperties.Any()
		                          || !ShowAllFilterProperties;
	}

	protected virtual async Task OnClick_Search()
	{
		// The query is written before the refresh, so the URL already holds the filter that is
		// being searched.
		await this.NavigationManagerSerializer.SetNavigationQuery(DataSource!.Filter, "filter");
		await DataSource.Refresh();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "list-filter");
		builder.AddAttribute(1, "torrivo-list-filter");
		builder.OpenElement(2, "form");
		builder.AddAttribute(3, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, OnClick_Search));
		builder.AddAttribute(4, "torrivo-list-filter");

		if (DataSource!.Filter is KeywordsFilterModel kwFilter)
		{
			builder.OpenComponent<SearchBar>(5);
			builder.AddComponentParameter(6, "Placeholder", "Search...");
			builder.AddComponentParameter(7, "WithButton", _includeButtonSearchBar);
			builder.AddComponentParameter(8, "SearchValue", kwFilter.Keywords);
			builder.AddComponentParameter(9, "SearchValueChanged",
				EventCallback.Factory.Create<string>(this, value => { kwFilter.Keywords = value; }));
			builder.CloseComponent();
		}

		if (ShowAllFilterProperties)
		{
			foreach (var property in _filterProperties)
			{
				builder.OpenComponent<FormFieldForProperty>(10);
				builder.AddComponentParameter(11, "Reciever", this);
				builder.AddComponentParameter(12, "Owner", DataSource.Filter);
				builder.AddComponentParameter(13, "Property", property);
				builder.AddComponentParameter(14, "FilterField", true);
				builder.CloseComponent();
			}
		}

		if (!_includeButtonSearchBar)
		{
			builder.AddMarkupContent(15,
				"<button type=\"submit\" class=\"secondary\" torrivo-list-filter>Search</button>");
		}

		builder.CloseElement();
		builder.CloseElement();
	}
}
