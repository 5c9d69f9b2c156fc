/*
 * Combines an address search with a manual address editor for one `AddressModel`, showing one
 * panel at a time according to `isExpanded`. It cascades itself so that components inside it can
 * flip `IsExpanded`. `ExternalAddressLookupSelectFooter` does this from the select's footer. When
 * an address is picked in the search select, it is stored as `LookupModel`, mapped into a new
 * `AddressModel` by the injected mapper, and handed to the inherited `HandleValueChanged`. On
 * initialisation the current `Value` is mapped the other way to seed the select, without writing
 * back to the address.
 */
using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Services.Addresses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Addresses;

/// <summary>
/// Editor, which gives you the option to lookup an external address.
/// </summary>
[Authorize]
[ExplicitOnly]
public class AddressLookup : EditorFor<AddressModel>
{
    /// <summary>
    /// Converts between `AddressModel` and `AddressLookupModel` in both directions: to seed the
    /// select on init and to build the address after a pick.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private AddressLookupMapper _addressLookupMapper { get; set; } = null!;

    [Microsoft.AspNetCore.Components.Inject]
    private Microsoft.Extensions.Configuration.IConfiguration _config { get; set; } = null!;

    private bool isExpanded = false;
    /// <summary>
    /// The setter re-renders, so a descendant reached through the cascade can switch panels.
    /// Example: setting true adds "hidden" to the search panel and removes it from the manual one.
    /// </summary>
    public bool IsExpanded
    {
        get => this.isExpanded;
        set
        {
            this.isExpanded = value;
            this.StateHasChanged();
        }
    }

    private AddressLookupModel? _lookupModel = null;
    private AddressLookupModel? LookupModel
    {
        get => this._lookupModel;
        // The select's ValueChanged awaits the update after setting this, so an exception thrown
        // there reaches the caller.
        set
        {
            this._lookupModel = value;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Passes this instance down as a cascading value, which is how the footer's
        // `ParentComponent` reaches `IsExpanded`.
        builder.OpenComponent<CascadingValue<AddressLookup>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)this.RenderLookup);
        builder.CloseComponent();
    }

    private void RenderLookup(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "address-lookup");
        builder.AddAttribute(1, "torrivo-address-lookup");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "entry external " + (this.isExpanded ? "hidden" : ""));
        builder.AddAttribute(4, "torrivo-address-lookup");
        builder.OpenComponent<SelectForEntityModel<AddressLookupModel, KeywordsFilterModel>>(5);
        builder.AddComponentParameter(6, "Disabled", this.Disabled);
        builder.AddComponentParameter(7, "Value", this.LookupModel);
        // The lambda returns the update task rather than discarding it, so the mapping runs before
        // the callback completes.
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<AddressLookupModel>(this, value => { this.LookupModel = value; return this.UpdateAddressFromLookup(); }));
        builder.AddComponentParameter(9, "AllowEmpty", false);
        builder.AddComponentParameter(10, "EmptyItemTemplate", (RenderFragment)(empty => empty.AddContent(11, "Select an address")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "entry manual " + (this.isExpanded ? "" : "hidden"));
        builder.AddAttribute(14, "torrivo-address-lookup");
        builder.OpenComponent<EditorFor<AddressModel>>(15);
        // A lookup replaces the model, so the editor (bound to one model) is made anew for it.
        builder.SetKey(this.Value);
        builder.AddComponentParameter(16, "Disabled", this.Disabled);
        builder.AddComponentParameter(17, "Value", this.Value);
        // Edits made in the manual editor are passed straight to this component's own
        // `ValueChanged`, so the parent binding sees them without going through the lookup.
        builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<AddressModel>(this, this.ValueChanged));
        builder.AddComponentParameter(19, "ValueExpression", this.ValueExpression);
        builder.AddComponentParameter(20, "ValueIdentifier", this.ValueIdentifier);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Sets the lookup without UpdateAddressFromLookup, so initial mapping does not overwrite
        // the address being loaded.
        this._lookupModel = await this._addressLookupMapper.AddressModelToAddressLookup(this.Value);
    }

    /// <summary>
    /// Does nothing when no lookup is chosen or its `ExternalIdentifier` is null or empty. It
    /// throws only when an identifier exists but there is no current `Value` to replace. Otherwise
    /// `Value` is reassigned to a freshly mapped model and that model is announced.
    /// </summary>
    private async Task UpdateAddressFromLookup()
    {
        if (string.IsNullOrEmpty(this._lookupModel?.ExternalIdentifier) == false)
        {
            if (this.Value == null)
            {
                throw new InvalidOperationException("Attempted to update address from lookup, when there was no model present.");
            }

            this.Value = await this._addressLookupMapper.AddressLookupToAddressModel(this._lookupModel);
            await this.HandleValueChanged(this.Value);
        }
    }
}
