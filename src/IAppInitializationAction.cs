/*
 * Declares an async step to run while the app initialises.
 */
namespace Torrivo.Web.UI;

public interface IAppInitializationAction
{
    Task InitializeAsync();
}
