/*
 * When the runtime loads this module, it calls Initialize, which reports this assembly to
 * AssemblyProvider as a loaded probed assembly.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Torrivo.AssemblyProbing;

namespace Torrivo.Web.UI;

internal class AssemblyRegistryInitializer
{
	[ModuleInitializer]
	internal static void Initialize() {
		AssemblyProvider.OnTorrivoProbedAssemblyLoaded(Assembly.GetAssembly(typeof(AssemblyRegistryInitializer))!);
	}
}
