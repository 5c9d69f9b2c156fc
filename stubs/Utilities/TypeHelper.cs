// Stand-in for the maker's Torrivo.Utilities assembly: type look-ups over the scanned assemblies.
using System.Reflection;
using Torrivo.AssemblyProbing;

namespace Torrivo.Utilities;

public class TypeHelper
{
	public static TypeHelper Default { get; } = new();

	/// <summary>
	/// Set by AddServiceRegistries; until then the assemblies loaded in the AppDomain are searched.
	/// </summary>
	public IAssemblyRegistry? RootRegistry { get; set; }

	/// <summary>
	/// Every concrete, non-generic type that derives from or implements T (for System.Enum: every enum).
	/// </summary>
	public IEnumerable<Type> FindAllDescendants<T>()
	{
		var assemblies = RootRegistry?.AllAssemblies ?? AppDomain.CurrentDomain.GetAssemblies();
		return assemblies.SelectMany(a => a.GetTypes())
			.Where(t => t != typeof(T) && typeof(T).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters)
			.ToList();
	}

	public IEnumerable<PropertyInfo> GetPropertiesForType(Type type)
	{
		return type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
	}
}
