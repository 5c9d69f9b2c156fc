/*
 * Declares URL lookup, in-page navigation and modal display for an entity's display, list, insert
 * and update pages. NavigateAfterAction uses the parameterless NavigateToDisplayPage for
 * single-instance entities.
 */
using Torrivo.Web.Shared.Config;

namespace Torrivo.Web.UI.AutoPages;

public interface IAutoPageNavigator<TWebEntityConfig> where TWebEntityConfig : IWebEntityConfig
{
    string GetDisplayPageUrl();
    string GetDisplayPageUrl(Guid id);
    string GetListPageUrl();
    string GetInsertPageUrl();
    string GetUpdatePageUrl();
    string GetUpdatePageUrl(Guid id);
    void NavigateToDisplayPage();
    void NavigateToDisplayPage(Guid id);
    void NavigateToListPage();
    void NavigateToInsertPage();
    void NavigateToUpdatePage();
    void NavigateToUpdatePage(Guid id);
    Task ShowDisplayPageModal();
    Task ShowDisplayPageModal(Guid id);
    Task ShowListPageModal();
    Task ShowInsertPageModal();
    Task ShowUpdatePageModal();
    Task ShowUpdatePageModal(Guid id);
}
