/*
 * Base for read-only display components, holding the value to show as a parameter.
 */
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.DisplayFor;

public class DisplayFor<TObject> : ComponentBase
{
    [Parameter]
    public TObject Value { get; set; }
}
