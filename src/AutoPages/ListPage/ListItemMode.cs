/*
 * Names the two display modes for list items: grid or card.
 */
namespace Torrivo.Web.UI.AutoPages.ListPage;

public enum ListItemMode
{
    Grid,
    Card
}
