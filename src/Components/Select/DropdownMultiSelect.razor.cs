/*
 * Renders a multi-select dropdown over the `Options` list, tracking picks in the `ChosenOptions`
 * list. Picks are added and removed on that list in place and reported through
 * `ChosenOptionsChanged`. The component cascades itself around the dropdown and again inside the
 * options fragment, so the `SelectOption` items rendered there can reach it. `OnParametersSet`
 * guarantees a non-null `ChosenOptions`, which `IsSelected`, `SelectItem` and `DeselectItem`
 * depend on. While `Disabled` is true, selection calls return without change.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.Components.Select;

[Authorize]
public class DropdownMultiSelect<TItem> : ComponentBase, ISelectComponent<TItem>
{
    [Parameter]
    public string EmptyText { get; set; } = " - ";

    [Parameter]
    public List<TItem>? Options { get; set; }

    /// <summary>
    /// This is the list instance passed in by the parent, so `Add` and `Remove` change the parent's
    /// list as well.
    /// </summary>
    [Parameter]
    public List<TItem>? ChosenOptions { get; set; }

    [Parameter]
    public EventCallback<List<TItem>> ChosenOptionsChanged { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<DropdownMultiSelect<TItem>>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Dropdown>(3);
            content.AddComponentParameter(4, "select", true);
            content.AddComponentParameter(5, "multiple", true);
            content.AddComponentParameter(6, "DropdownSelected", (RenderFragment)(selected =>
            {
                selected.OpenComponent<DropdownSelectChosenOptions<TItem>>(7);
                selected.AddComponentParameter(8, "ChosenOptions", this.ChosenOptions);
                selected.AddComponentParameter(9, "EmptyText", this.EmptyText);
                selected.CloseComponent();
            }));
            content.AddComponentParameter(10, "DropdownOptions", (RenderFragment)(options =>
            {
                // The options fragment gets its own cascade so the option components rendered in
                // it find this instance.
                options.OpenComponent<CascadingValue<DropdownMultiSelect<TItem>>>(11);
                options.AddComponentParameter(12, "Value", this);
                options.AddComponentParameter(13, "ChildContent", (RenderFragment)this.RenderOptions);
                options.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderOptions(RenderTreeBuilder builder)
    {
        // A null `Options` renders no options.
        foreach (var option in this.Options ?? new List<TItem>())
        {
            builder.OpenComponent<SelectOption<TItem>>(0);
            builder.AddComponentParameter(1, "Option", option);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Runs on every parameter set, so a parent that passes null again still gets an empty list.
    /// </summary>
    protected override void OnParametersSet()
    {
        this.ChosenOptions = this.ChosenOptions ?? new();
    }

    /// <summary>
    /// No change and no callback when disabled or when the item is not chosen. `List.Remove` drops
    /// only the first element equal to `item` under default equality.
    /// </summary>
    public async Task DeselectItem(TItem item)
    {
        if (this.Disabled)
        {
            return;
        }
        else if (this.IsSelected(item))
        {
            this.ChosenOptions!.Remove(item);
            await this.ChosenOptionsChanged.InvokeAsync(this.ChosenOptions);
            this.StateHasChanged();
        }
    }

    /// <summary>
    /// Uses default equality through `List.Contains`, and relies on `OnParametersSet` having made
    /// the list non-null.
    /// </summary>
    public bool IsSelected(TItem item)
    {
        return this.ChosenOptions!.Contains(item);
    }

    /// <summary>
    /// Toggles the item. Example: with chosen [A], `SelectItem(A)` goes through `DeselectItem`,
    /// which leaves [] and raises the callback. The callback after the branch then raises again
    /// with []. With chosen [A], `SelectItem(B)` appends to give [A, B] and raises once.
    /// </summary>
    public async Task SelectItem(TItem item)
    {
        if (this.Disabled)
        {
            return;
        }
        else if (this.IsSelected(item))
        {
            await this.DeselectItem(item);
        }
        else
        {
            // The `IsSelected` check above keeps this path from adding an item that is already
            // chosen.
            this.ChosenOptions!.Add(item);
        }

        await this.ChosenOptionsChanged.InvokeAsync(this.ChosenOptions);
        this.StateHasChanged();
    }
}
