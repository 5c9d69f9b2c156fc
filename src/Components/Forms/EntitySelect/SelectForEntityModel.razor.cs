/*
 * Single-value entity dropdown built on SingleSelectDropdownComponentBase. Initialisation rejects
 * conflicting template combinations. SelectItem and DeselectItem set or clear Value and report it
 * through HandleValueChanged, and selecting also closes the dropdown popup.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Components.Forms.SummaryFor;
using Torrivo.Web.UI.Components.Select;
using Torrivo.Web.UI.Services.DataSource;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
namespace Torrivo.Web.UI.Components.Forms.EntitySelect;

[Authorize]
public partial class SelectForEntityModel<TSummaryModel, TFilterModel> : SingleSelectDropdownComponentBase<TSummaryModel> where TSummaryModel : IEntitySummaryModel where TFilterModel : new()
{
    protected Dropdown _dropdown;

    [Parameter] public int PageSize { get; set; } = 25;

    private bool ValueIsEmpty => Value is null;

    protected override void OnInitialized()
    {
        // The combined EmptyItemTemplate may not be mixed with either of the split list/selected
        // empty templates; having both kinds throws.
        if (EmptyItemTemplate is not null)
        {
            if (EmptyListItemTemplate is not null || EmptySelectedItemTemplate is not null)
                throw new Exception($"{nameof(EmptyItemTemplate)} cannot be set if {nameof(EmptyListItemTemplate)} and/or {nameof(EmptySelectedItemTemplate)} are set.");
        }
        // The same exclusivity applies to ItemTemplate versus ListItemTemplate and
        // SelectedItemTemplate.
        if (ItemTemplate is not null)
        {
            if (ListItemTemplate is not null || SelectedItemTemplate is not null)
                throw new Exception($"{nameof(ItemTemplate)} cannot be set if {nameof(ListItemTemplate)} and/or {nameof(SelectedItemTemplate)} are set.");
        }
    }

    public override async Task DeselectItem(TSummaryModel item)
    {
        // Deselecting an item that is not the current value does nothing and raises no change.
        if (IsSelected(item))
        {
            Value = default;
            await HandleValueChanged(Value);
        }
    }

    public override async Task SelectItem(TSummaryModel item)
    {
        if (!IsSelected(item))
        {
            Value = item;
            await HandleValueChanged(Value);
        }
        // The popup is hidden even when the item was already selected, so picking the current
        // value just closes the list. The null-conditionals cover a dropdown reference that has
        // not been captured yet.
        _dropdown?.PopupControl?.Hide();
    }
}
