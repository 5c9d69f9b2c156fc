/*
 * Keeps a bound value that, unless AllowOutOfRange is set, must be one of Options. It reports each
 * assignment made through _valueProxy to the parent via ValueChanged.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms;
[Authorize]
public partial class DatalistInput<TData>
{
    private string datalistId;

    [Parameter]
    public TData Value { get; set; }
    [Parameter]
    public EventCallback<TData> ValueChanged { get; set; }

    private TData _valueProxy
    {
        get => Value;

        set
        {
            if (AllowOutOfRange)
            {
                Value = value;
            }
            else
            {
                // Options.Contains uses default equality. For example, with Options [1, 2] and
                // DefaultValue 0, assigning 5 stores 0, and ValueChanged reports 0 rather than 5.
                Value = Options.Contains(value) ? value : DefaultValue;
            }

            // The callback is not awaited, so the setter returns before the parent has handled the
            // new value.
            ValueChanged.InvokeAsync(Value);
        }
    }

    [Parameter, EditorRequired]
    public List<TData> Options { get; set; }

    [Parameter]
    public TData DefaultValue { get; set; }

    [Parameter]
    public bool AllowOutOfRange { get; set; }

    protected override void OnInitialized()
    {
        datalistId = Guid.NewGuid().ToString();
    }
}
