/*
 * Presents a dropdown of states drawn from an injected `StateSelectDataSource` that is narrowed to
 * the country passed in as `Country`. Every parameter update pushes the country into the data
 * source and ensures exactly one `PropertyChanged` subscription, which re-renders this component.
 * Opening the dropdown refreshes the data source. The options area cascades the data source to the
 * filter and option components, while the selected area shows a summary of `Value`. `Dispose`
 * removes the subscription.
 */
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Components.Forms;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Components.Forms.SummaryFor;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Services.Addresses;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Addresses;

[Authorize]
public class StateSelect : SelectForEntityModel<StateModel, KeywordsFilterModel>, IDisposable
{
    /// <summary>
    /// Country id supplied by the parent; null is passed to `SetCountry` as is.
    /// </summary>
    [Parameter]
    public Guid? Country { get; set; }

    [Inject]
    private StateSelectDataSource _dataSource { get; set; } = default!;

    [Inject]
    private ICountryAndStateService _countryAndStateService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Cascades this select so nested filter and option components can reach it.
        builder.OpenComponent<CascadingValue<StateSelect>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Dropdown>(3);
            // Data is reloaded each time the list is shown, not when `Country` changes.
            content.AddComponentParameter(4, "OnContentShown", EventCallback.Factory.Create(this, this.OnOpen));
            content.AddComponentParameter(5, "DropdownSelected", (RenderFragment)(selected =>
            {
                selected.OpenComponent<SummaryFor<StateModel>>(6);
                selected.AddComponentParameter(7, "Value", this.Value);
                selected.CloseComponent();
            }));
            content.AddComponentParameter(8, "DropdownOptions", (RenderFragment)(options =>
            {
                options.OpenComponent<CascadingValue<StateSelectDataSource>>(9);
                options.AddComponentParameter(10, "Value", this._dataSource);
                options.AddComponentParameter(11, "ChildContent", (RenderFragment)this.RenderOptions);
                options.CloseComponent();
            }));
            // The base's SelectItem closes the popup through this.
            content.AddComponentReferenceCapture(12, value => this._dropdown = (Dropdown)value);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderOptions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SelectForFilter<StateModel, KeywordsFilterModel>>(0);
        builder.CloseComponent();

        builder.OpenComponent<SelectForOptions<StateModel>>(1);
        // `AllowEmpty` controls whether a null choice is offered. List-specific templates win over
        // the general ones, which act only as fallbacks.
        builder.AddComponentParameter(2, "RenderNullOption", this.AllowEmpty);
        builder.AddComponentParameter(3, "NullOptionText", this.EmptyText);
        builder.AddComponentParameter(4, "EmptyItemTemplate", this.EmptyListItemTemplate ?? this.EmptyItemTemplate);
        builder.AddComponentParameter(5, "ItemTemplate", this.ListItemTemplate ?? this.ItemTemplate);
        builder.CloseComponent();
    }

    /// <summary>
    /// Called from the data source's `PropertyChanged` event, so a data change re-renders the
    /// select.
    /// </summary>
    private void HandleDataChanged(object? sender, EventArgs args)
    {
        this.StateHasChanged();
    }

    protected override void OnParametersSet()
    {
        this._dataSource.SetCountry(Country);
        // Removing before adding keeps a single handler across repeated parameter updates;
        // otherwise each update would add another subscription and another re-render per change.
        this._dataSource.PropertyChanged -= this.HandleDataChanged;
        this._dataSource.PropertyChanged += this.HandleDataChanged;
    }

    private Task OnOpen()
    {
        return this._dataSource.Refresh();
    }

    /// <summary>
    /// Detaches from the injected data source so its events no longer call into this component.
    /// </summary>
    public void Dispose()
    {
        this._dataSource.PropertyChanged -= this.HandleDataChanged;
    }
}
