/*
 * Declares selection state, plus async select and deselect, for a component's items.
 */
namespace Torrivo.Web.UI.Components.Select;

public interface ISelectComponent<TItem>
{
    bool Disabled { get; set; }

    bool IsSelected(TItem item);

    Task SelectItem(TItem item);

    Task DeselectItem(TItem item);
}
