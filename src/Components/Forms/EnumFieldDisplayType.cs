/*
 * Chooses whether an enum form field renders as radio buttons or a drop-down.
 */
namespace Torrivo.Web.UI.Components.Forms;

public enum EnumFieldDisplayType
{
    Radio,
    DropDown
}
