namespace Torrivo.Web.UI.Host;

/// <summary>
/// The library's registry plus this host's own assembly, so its routes and services are found.
/// </summary>
public class HostAssemblyRegistry : BaseGeneratedAssemblyRegistry
{
	protected override void BuildAssemblyList()
	{
		base.BuildAssemblyList();
		AddUnique(typeof(HostAssemblyRegistry).Assembly);
	}
}
