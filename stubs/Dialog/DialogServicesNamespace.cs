// Stand-in for the Torrivo.Web.UI.Dialog.Services namespace. src imports it (ListPaginator) but uses
// no type from it; a namespace exists for the compiler only while it holds a public type, so this
// empty class keeps the using directive valid.
namespace Torrivo.Web.UI.Dialog.Services;

public static class DialogServicesNamespace
{
}
