/*
 * Multi-select over a list of entities. Value is forced to a non-null list on every parameter set.
 * SelectItem toggles an item in or out of the list, while DeselectItem only removes one. Both
 * report the same mutated list through HandleValueChanged, and membership is decided with Equals
 * on the summary models.
 */
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Components.Select;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Linq;
namespace Torrivo.Web.UI.Components.Forms.EntitySelect;

[Authorize]
public partial class SelectForEntityModelList<TSummaryModel, TFilterModel> : SelectForEditorComponentBase<List<TSummaryModel>>, ISelectComponent<TSummaryModel> where TSummaryModel : IEntitySummaryModel where TFilterModel : new()
{
    [Parameter] public int PageSize { get; set; } = 25;
    [Parameter] public EventCallback OnContentShown { get; set; }

    [Parameter] public RenderFragment<TSummaryModel> ChosenOptionTemplate { get; set; }

    /// <summary>
    /// Without an explicit EmptyText, a filter field shows "All" (nothing selected means no
    /// restriction), and other fields show " - ".
    /// </summary>
    private string _emptyTextDisplay => EmptyText ?? (FilterField ? "All" : " - ");

    protected override void OnParametersSet()
    {
        // Keeps Value non-null so the Add and Remove calls below need no null checks.
        Value ??= [];
    }

    public async Task DeselectItem(TSummaryModel item)
    {
        if (IsSelected(item))
        {
            Value.Remove(item);
            await HandleValueChanged(Value);
        }
    }

    public virtual bool IsSelected(TSummaryModel item)
        => Value?.Any(c => c.Equals(item)) ?? false;

    public async Task SelectItem(TSummaryModel item)
    {
        // Selecting an already chosen item removes it, so clicking an option twice leaves the list
        // as it was.
        if (IsSelected(item))
        {
            var itemToRemove = Value.First(c => c.Equals(item));

            Value.Remove(itemToRemove);
        }
        else
        {
            Value.Add(item);
        }
        await HandleValueChanged(Value);
    }

}
