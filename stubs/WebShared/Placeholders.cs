// Stand-in for the maker's Torrivo.Web.Shared assembly: namespaces that the UI imports but uses
// nothing from. A namespace only exists when it holds a type, so each gets one empty type.
namespace Torrivo.Web.Shared.Exceptions
{
	public static class ExceptionsNamespace
	{
	}
}

namespace Torrivo.Web.Shared.Extensions
{
	public static class ExtensionsNamespace
	{
	}
}

namespace Torrivo.Web.Shared.Helpers
{
	public static class HelpersNamespace
	{
	}
}

namespace Torrivo.Web.Shared.Services.Filtering
{
	public static class FilteringNamespace
	{
	}
}

namespace Torrivo.Web.Shared.Models.Snippets
{
	public static class SnippetsNamespace
	{
	}
}
