/*
 * Declares an async lookup of the card title for one list model.
 */
namespace Torrivo.Web.UI.AutoPages.ListPage.Services;

public interface IListItemTitleProvider<TListModel>
{
    Task<string> GetCardTitle(TListModel model);
}
