/*
 * Abstract component base whose page identifier defaults to an empty string.
 */
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.AutoPages;

public abstract class BaseAutoPage : ComponentBase, IAutoPage
{
    protected virtual string AutoPageIdentifier => "";
}
