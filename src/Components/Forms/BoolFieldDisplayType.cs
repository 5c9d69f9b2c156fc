/*
 * Chooses whether a boolean form field renders as a checkbox or a toggle.
 */
namespace Torrivo.Web.UI.Components.Forms;

public enum BoolFieldDisplayType
{
    Checkbox,
    Toggle
}
