using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Select;

/// <summary>
/// Base class for single-value dropdown editors. It owns the empty-choice settings, the template
/// parameters and the rule that shared and specific templates are mutually exclusive.
/// </summary>
public abstract class SingleSelectDropdownComponentBase<TItem> : EditorFor<TItem>, ISelectComponent<TItem>
{
    /// <summary>
    /// Whether an empty item is selectable
    /// </summary>
    [Parameter] public bool AllowEmpty { get; set; } = true;

    /// <summary>
    /// Display text for unselected state
    /// </summary>
    [Parameter] public string EmptyText { get; set; } = "-";


    /// <summary>
    /// Triggered when the select dropdown is expanded
    /// </summary>
    [Parameter] public EventCallback OnContentShown { get; set; }



    /// <summary>
    /// Template used to render the empty item inside of the dropdown list. If specified, <see cref="EmptyItemTemplate"/> cannot be specified.
    /// </summary>
    [Parameter] public RenderFragment EmptyListItemTemplate { get; set; }

    /// <summary>
    /// Template used to render the empty item outside of the dropdown list. If specified, <see cref="EmptyItemTemplate"/> cannot be specified.
    /// </summary>
    [Parameter] public RenderFragment EmptySelectedItemTemplate { get; set; }

    /// <summary>
    /// Template used to render all empty items. If specified, <see cref="EmptyListItemTemplate"/> and <see cref="EmptySelectedItemTemplate"/> cannot be specified.
    /// </summary>
    [Parameter] public RenderFragment EmptyItemTemplate { get; set; }

    /// <summary>
    /// Template used to render all items inside of the dropdown list. If specified, <see cref="ItemTemplate"/> cannot be specified.
    /// </summary>
    [Parameter] public RenderFragment<TItem> ListItemTemplate { get; set; }

    /// <summary>
    /// Template used to render all items outside of the dropdown list. If specified, <see cref="ItemTemplate"/> cannot be specified.
    /// </summary>
    [Parameter] public RenderFragment<TItem> SelectedItemTemplate { get; set; }

    /// <summary>
    /// Template used to render all items. If specified, <see cref="ListItemTemplate"/> and <see cref="SelectedItemTemplate"/> cannot be specified.
    /// </summary>
    [Parameter] public RenderFragment<TItem> ItemTemplate { get; set; }


    public abstract Task DeselectItem(TItem item);
    public abstract Task SelectItem(TItem item);

    /// <summary>
    /// Uses object.Equals, so reference types match by identity unless TItem overrides Equals. Two
    /// nulls count as equal, which makes the empty option show as selected when Value is null.
    /// </summary>
    public virtual bool IsSelected(TItem item)
    {
        return object.Equals(item, Value);
    }


    /// <summary>
    /// Parameters are applied here first so the template conflicts can be checked before rendering.
    /// Base is then given an empty view so the values are not assigned a second time.
    /// </summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);

        // A template that is set to null counts as unset. Only non-null combinations throw, and
        // they throw on every parameter update, not just the first.
        if (EmptyItemTemplate != null && (EmptyListItemTemplate != null || EmptySelectedItemTemplate != null))
        {
            throw new Exception($"{nameof(EmptyItemTemplate)} cannot be set if {nameof(EmptyListItemTemplate)} and/or {nameof(EmptySelectedItemTemplate)} are set.");
        }

        if (ItemTemplate != null && (ListItemTemplate != null || SelectedItemTemplate != null))
        {
            throw new Exception($"{nameof(ItemTemplate)} cannot be set if {nameof(ListItemTemplate)} and/or {nameof(SelectedItemTemplate)} are set.");
        }

        return base.SetParametersAsync(ParameterView.Empty);
    }
}

