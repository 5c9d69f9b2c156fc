// Stand-in for the maker's Torrivo.DependencyInjection assembly: registration by assembly scanning
// over the root assembly registry, and the host's entry point that runs every IServiceRegistry.
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Torrivo.AssemblyProbing;
using Torrivo.Utilities;

namespace Torrivo.DependencyInjection;

public static class ServiceCollectionExtensions
{
	/// <summary>
	/// Registers the root registry as the IAssemblyRegistry singleton, then creates every
	/// IServiceRegistry class in its assemblies and runs its ConfigureContainer.
	/// </summary>
	public static IServiceCollection AddServiceRegistries(this IServiceCollection services, IAssemblyRegistry rootRegistry, IConfiguration configuration)
	{
		services.AddSingleton(rootRegistry);
		TypeHelper.Default.RootRegistry = rootRegistry;

		foreach (var type in ConcreteClasses(rootRegistry.AllAssemblies).Where(t => typeof(IServiceRegistry).IsAssignableFrom(t)))
		{
			((IServiceRegistry)Activator.CreateInstance(type)!).ConfigureContainer(services, configuration);
		}
		return services;
	}

	public static IAssemblyRegistry GetRootAssemblyRegistry(this IServiceCollection services)
	{
		return services.LastOrDefault(d => d.ServiceType == typeof(IAssemblyRegistry))?.ImplementationInstance as IAssemblyRegistry
			?? throw new InvalidOperationException("No root IAssemblyRegistry is registered: call AddServiceRegistries first.");
	}

	public static IServiceCollection AddAllAsScoped<T>(this IServiceCollection services) => services.AddAllAsScoped(typeof(T));

	public static IServiceCollection AddAllAsScoped(this IServiceCollection services, Type serviceType)
	{
		return services.AddAll(serviceType, ServiceLifetime.Scoped, null);
	}

	public static IServiceCollection AddAllAsTransient(this IServiceCollection services, Type serviceType, params Assembly[]? assemblies)
	{
		return services.AddAll(serviceType, ServiceLifetime.Transient, assemblies);
	}

	/// <summary>
	/// Registers every class that implements or derives from serviceType (an open generic too) and
	/// is not [ExplicitOnly], from the given assemblies or else the root registry's. A closed class
	/// is registered under the closed service it implements; an open generic class only when it
	/// passes its own type parameters, in order, to the service. Less derived classes are added
	/// first, so a subclass wins; an open generic is not added over an open registration it does
	/// not derive from (the caller's fallback stays).
	/// </summary>
	private static IServiceCollection AddAll(this IServiceCollection services, Type serviceType, ServiceLifetime lifetime, Assembly[]? assemblies)
	{
		var scanned = assemblies is { Length: > 0 } ? assemblies : services.GetRootAssemblyRegistry().AllAssemblies;
		var candidates = ConcreteClasses(scanned)
			.Where(t => !t.IsDefined(typeof(ExplicitOnlyAttribute), false))
			.OrderBy(Depth);

		foreach (var type in candidates)
		{
			foreach (var service in ServicesOf(type, serviceType))
			{
				if (service.IsGenericTypeDefinition
					&& services.LastOrDefault(d => d.ServiceType == service && !d.IsKeyedService)?.ImplementationType is { } current
					&& !DerivesFrom(type, current))
				{
					continue;
				}
				services.Add(new ServiceDescriptor(service, type, lifetime));
			}
		}
		return services;
	}

	/// <summary>
	/// The services (closed, or serviceType itself for a matching open generic) that type is registered as.
	/// </summary>
	private static IEnumerable<Type> ServicesOf(Type type, Type serviceType)
	{
		if (!serviceType.IsGenericTypeDefinition)
		{
			return serviceType.IsAssignableFrom(type) && !type.ContainsGenericParameters ? [serviceType] : [];
		}

		var matches = BaseTypes(type).Concat(type.GetInterfaces())
			.Where(b => b.IsGenericType && b.GetGenericTypeDefinition() == serviceType);
		if (type.IsGenericTypeDefinition)
		{
			return matches.Any(b => b.GetGenericArguments().SequenceEqual(type.GetGenericArguments())) ? [serviceType] : [];
		}
		return matches.Distinct();
	}

	internal static IEnumerable<Type> ConcreteClasses(IEnumerable<Assembly> assemblies)
	{
		return assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract);
	}

	private static IEnumerable<Type> BaseTypes(Type type)
	{
		for (var t = type; t != null; t = t.BaseType)
		{
			yield return t;
		}
	}

	private static int Depth(Type type) => BaseTypes(type).Count();

	private static bool DerivesFrom(Type type, Type baseType)
	{
		return BaseTypes(type).Any(t => (t.IsGenericType ? t.GetGenericTypeDefinition() : t) == baseType);
	}
}
