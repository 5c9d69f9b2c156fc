/*
 * Holds app-wide UI settings with defaults. UISetup overwrites EnableAuth and, when AppAssembly is
 * unset, both assembly properties.
 */
using Torrivo.Web.UI.Layouts;
using System.Reflection;

namespace Torrivo.Web.UI.Config
{
	public class UIGlobalConfig
	{
		public bool EnableAuth { get; set; } = true;

		public Type NotFoundType { get; set; }

		public Type LayoutType { get; set; } = typeof(TorrivoLayout);

		public int FileUploadClientMaxSize { get; set; } = 5120000; //5MB

		public Assembly AppAssembly { get; set; }

		public IEnumerable<Assembly> AdditionalAssemblies { get; set; }
	}
}
