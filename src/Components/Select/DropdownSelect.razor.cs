/*
 * A single-value select built on Dropdown. The closed area shows the current Value, and the popup
 * lists an optional empty entry plus one SelectOption per item in Options. The component cascades
 * itself to its descendants. Each option therefore calls SelectItem when clicked and asks
 * IsSelected for its selected state. SelectItem and DeselectItem update Value, report it through
 * HandleValueChanged, re-render, and close the popup through the captured Dropdown. Both do
 * nothing when Disabled is set.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Torrivo.Web.UI.Components.Forms.SummaryFor;
using Torrivo.Web.UI.Components.Forms.EditorFor;

namespace Torrivo.Web.UI.Components.Select;

[Authorize]
public class DropdownSelect<TItem> : SingleSelectDropdownComponentBase<TItem>
{
    /// <summary>
    /// Set by the reference capture in BuildRenderTree after the Dropdown renders. It is null
    /// before then, so the Hide calls use null-conditional access.
    /// </summary>
    private Dropdown dropdown;



    /// <summary>
    /// All selectable options
    /// </summary>
    [Parameter] public List<TItem> Options { get; set; }





    public override async Task SelectItem(TItem item)
    {
        // When disabled, the method returns before the popup is hidden.
        if (Disabled) return;

        // Clicking the item that is already selected skips the change notification and only closes
        // the popup.
        if (!IsSelected(item))
        {
            Value = item;
            await HandleValueChanged(Value);
            StateHasChanged();
        }

        dropdown?.PopupControl?.Hide();
    }

    public override bool IsSelected(TItem item)
    {
        // object.Equals uses the item's own Equals override and treats two nulls as equal. A null
        // item therefore counts as selected when Value is null.
        return object.Equals(item, Value);
    }

    /// <summary>
    /// A null item or the selected one clears the value. Any other item leaves Value as it is and
    /// just closes the popup.
    /// </summary>
    public override async Task DeselectItem(TItem item)
    {
        if (Disabled) return;

        if (object.Equals(item, null) || IsSelected(item))
        {
            // Clearing sets Value to default(TItem), which is null for reference and nullable
            // types.
            Value = default;
            await HandleValueChanged(Value);
            StateHasChanged();
        }

        dropdown?.PopupControl?.Hide();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Cascading this component lets SelectOption and DropdownSelectChosenOptions resolve it
        // through their ISelectComponent<TItem> parameter.
        builder.OpenComponent<CascadingValue<DropdownSelect<TItem>>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(dropdownBuilder =>
        {
            dropdownBuilder.OpenComponent<Dropdown>(3);
            dropdownBuilder.AddComponentParameter(4, "single", true);
            dropdownBuilder.AddComponentParameter(5, "OnContentShown", EventCallback.Factory.Create(this, OnContentShown));
            dropdownBuilder.AddAttribute(6, "DropdownSelected", (RenderFragment)(selectedBuilder =>
            {
                // For a non-nullable value type TItem, Value is never null, so this branch applies
                // only to reference or nullable types. The empty display is chosen in this order:
                // EmptySelectedItemTemplate, then EmptyItemTemplate, then a span with EmptyText.
                if (Value is null)
                {
                    if (EmptySelectedItemTemplate != null)
                    {
                        selectedBuilder.AddContent(7, EmptySelectedItemTemplate);
                        return;
                    }

                    if (EmptyItemTemplate != null)
                    {
                        selectedBuilder.AddContent(8, EmptyItemTemplate);
                        return;
                    }

                    selectedBuilder.OpenElement(9, "span");
                    selectedBuilder.AddAttribute(10, "class", "empty-item");
                    selectedBuilder.AddAttribute(11, "torrivo-dropdown-select");
                    selectedBuilder.AddContent(12, EmptyText);
                    selectedBuilder.CloseElement();
                    return;
                }

                // A set value is displayed with SelectedItemTemplate, then ItemTemplate, then
                // SummaryFor as the fallback.
                if (SelectedItemTemplate != null)
                {
                    selectedBuilder.AddContent(13, SelectedItemTemplate(Value));
                    return;
                }

                if (ItemTemplate != null)
                {
                    selectedBuilder.AddContent(14, ItemTemplate(Value));
                    return;
                }

                selectedBuilder.OpenComponent<SummaryFor<TItem>>(15);
                selectedBuilder.AddComponentParameter(16, "Value", Value);
                selectedBuilder.CloseComponent();
            }));
            dropdownBuilder.AddAttribute(17, "DropdownOptions", (RenderFragment)(optionsBuilder =>
            {
                // Cascades this component again around the options, so each SelectOption inside
                // the popup finds it as its parent select.
                optionsBuilder.OpenComponent<CascadingValue<DropdownSelect<TItem>>>(18);
                optionsBuilder.AddComponentParameter(19, "Value", this);
                optionsBuilder.AddComponentParameter(20, "ChildContent", (RenderFragment)(listBuilder =>
                {
                    // SetParametersAsync rejects setting both a shared template and a specific
                    // one, so each ?? simply picks whichever template was supplied.
                    RenderFragment emptyItemTemplate = EmptyListItemTemplate ?? EmptyItemTemplate;
                    RenderFragment<TItem> listItemTemplate = ListItemTemplate ?? ItemTemplate;

                    // The empty entry appears only when a template or EmptyText exists. With
                    // AllowEmpty set but EmptyText null and no templates, no empty entry is
                    // rendered.
                    if (AllowEmpty)
                    {
                        if (emptyItemTemplate is not null)
                        {
                            listBuilder.OpenComponent<SelectOption<TItem>>(21);
                            // The empty entry's Option is default(TItem), so clicking it goes
                            // through SelectItem and sets Value to default rather than calling
                            // DeselectItem.
                            listBuilder.AddComponentParameter(22, "Option", default(TItem));
                            listBuilder.AddAttribute(23, "ChildContent", (RenderFragment<TItem>)(context => contentBuilder =>
                            {
                                contentBuilder.AddContent(24, emptyItemTemplate);
                            }));
                            listBuilder.CloseComponent();
                        }
                        else if (EmptyText is not null)
                        {
                            listBuilder.OpenComponent<SelectOption<TItem>>(25);
                            listBuilder.AddComponentParameter(26, "Option", default(TItem));
                            listBuilder.AddAttribute(27, "ChildContent", (RenderFragment<TItem>)(context => contentBuilder =>
                            {
                                contentBuilder.OpenElement(28, "span");
                                contentBuilder.AddAttribute(29, "class", "clear");
                                contentBuilder.AddAttribute(30, "torrivo-dropdown-select");
                                contentBuilder.AddContent(31, EmptyText);
                                contentBuilder.CloseElement();
                            }));
                            listBuilder.CloseComponent();
                        }
                    }

                    // Options must not be null, because foreach throws on a null list. A null
                    // listItemTemplate makes SelectOption fall back to SummaryFor.
                    foreach (var option in Options)
                    {
                        listBuilder.OpenComponent<SelectOption<TItem>>(32);
                        listBuilder.AddComponentParameter(33, "ChildContent", listItemTemplate);
                        listBuilder.AddComponentParameter(34, "Option", option);
                        listBuilder.CloseComponent();
                    }
                }));
                optionsBuilder.CloseComponent();
            }));
            // Stores the Dropdown instance so SelectItem and DeselectItem can hide its popup.
            dropdownBuilder.AddComponentReferenceCapture(35, value => dropdown = (Dropdown)value);
            dropdownBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
