/*
 * Declares a menu model source that can be read, refreshed asynchronously and watched for changes.
 */
using Torrivo.Common.Security;
using Microsoft.Extensions.Configuration;

namespace Torrivo.Web.UI.Components.Menus;

public interface IMenuModelProvider
{

    event EventHandler MenuModelChanged;

    MenuModel GetMenuModel();

    Task RefreshMenuModel();

    void Initialise();

}
