/*
 * Declares a single asynchronous operation that signs the current user out.
 */
namespace Torrivo.Web.UI.Security;

public interface ITorrivoSignoutManager
{
    Task SignOut();
}
