// Stand-in for the maker's Torrivo.AssemblyProbing assembly: the assembly registries that list the
// module assemblies a host scans for services, setup actions and routes.
using System.Reflection;

namespace Torrivo.AssemblyProbing;

public interface IAssemblyRegistry
{
	IEnumerable<Assembly> AllAssemblies { get; }
}

/// <summary>
/// Builds its assembly list once, on first read, through BuildAssemblyList.
/// </summary>
public abstract class BaseAssemblyRegistry : IAssemblyRegistry
{
	private List<Assembly>? _assemblies;

	public IEnumerable<Assembly> AllAssemblies
	{
		get
		{
			if (_assemblies == null)
			{
				_assemblies = new List<Assembly>();
				BuildAssemblyList();
			}
			return _assemblies;
		}
	}

	/// <summary>
	/// By default a module's registry lists its own assembly.
	/// </summary>
	protected virtual void BuildAssemblyList() => SetHostAssembly(GetType().Assembly);

	protected void AddUniqueFrom<TRegistry>() where TRegistry : IAssemblyRegistry, new()
	{
		foreach (var assembly in new TRegistry().AllAssemblies)
		{
			AddUnique(assembly);
		}
	}

	protected void AddUnique(Assembly assembly)
	{
		if (!_assemblies!.Contains(assembly))
		{
			_assemblies.Add(assembly);
		}
	}

	protected void SetHostAssembly(Assembly assembly)
	{
		AddUnique(assembly);
	}
}

/// <summary>
/// Records the assemblies that announced themselves through their module initializer.
/// </summary>
public static class AssemblyProvider
{
	private static readonly List<Assembly> _probedAssemblies = new();

	public static void OnTorrivoProbedAssemblyLoaded(Assembly assembly)
	{
		lock (_probedAssemblies)
		{
			if (!_probedAssemblies.Contains(assembly))
			{
				_probedAssemblies.Add(assembly);
			}
		}
	}
}

public class AssemblyRegistry : BaseAssemblyRegistry { }
