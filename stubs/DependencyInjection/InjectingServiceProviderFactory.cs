// Stand-in for the maker's Torrivo.DependencyInjection assembly: property injection for
// [Inject] properties, on top of the Microsoft container.
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;

namespace Torrivo.DependencyInjection;

/// <summary>
/// Builds the Microsoft provider and wraps it, so every service the container creates gets its
/// [Inject] properties filled. Closed registrations of such types become factories (so they are
/// filled also when created as another service's dependency); open generics are filled by the
/// wrapper when resolved through it or through one of its scopes.
/// </summary>
public class InjectingServiceProviderFactory : IServiceProviderFactory<IServiceCollection>
{
	public IServiceCollection CreateBuilder(IServiceCollection services) => services;

	public IServiceProvider CreateServiceProvider(IServiceCollection services)
	{
		for (var i = 0; i < services.Count; i++)
		{
			var descriptor = services[i];
			if (!descriptor.IsKeyedService
				&& descriptor.ImplementationType is { ContainsGenericParameters: false } type
				&& PropertyInjector.HasInjectProperties(type))
			{
				services[i] = ServiceDescriptor.Describe(descriptor.ServiceType, sp => PropertyInjector.Create(new InjectingServiceProvider(sp), type), descriptor.Lifetime);
			}
		}
		return new InjectingServiceProvider(services.BuildServiceProvider());
	}
}

internal sealed class InjectingServiceProvider(IServiceProvider inner) : IServiceProvider, IDisposable, IAsyncDisposable
{
	public object? GetService(Type serviceType)
	{
		if (serviceType == typeof(IServiceProvider))
		{
			return this;
		}

		var service = inner.GetService(serviceType);
		if (serviceType == typeof(IServiceScopeFactory) && service is IServiceScopeFactory scopeFactory)
		{
			return new ScopeFactory(scopeFactory);
		}
		if (serviceType.IsGenericType && serviceType.GetGenericTypeDefinition() == typeof(IEnumerable<>) && service is IEnumerable items)
		{
			foreach (var item in items)
			{
				PropertyInjector.Inject(item, this);
			}
			return service;
		}
		return PropertyInjector.Inject(service, this);
	}

	public void Dispose() => (inner as IDisposable)?.Dispose();

	public ValueTask DisposeAsync() => inner is IAsyncDisposable disposable ? disposable.DisposeAsync() : ValueTask.CompletedTask;

	private sealed class ScopeFactory(IServiceScopeFactory inner) : IServiceScopeFactory
	{
		public IServiceScope CreateScope() => new Scope(inner.CreateScope());
	}

	private sealed class Scope(IServiceScope inner) : IServiceScope, IAsyncDisposable
	{
		public IServiceProvider ServiceProvider { get; } = new InjectingServiceProvider(inner.ServiceProvider);

		public void Dispose() => inner.Dispose();

		public ValueTask DisposeAsync() => inner is IAsyncDisposable disposable ? disposable.DisposeAsync() : ValueTask.CompletedTask;
	}
}

internal static class PropertyInjector
{
	private static readonly ConcurrentDictionary<Type, PropertyInfo[]> _properties = new();
	private static readonly ConditionalWeakTable<object, object> _filled = new();

	public static bool HasInjectProperties(Type type) => InjectProperties(type).Length > 0;

	public static object Create(IServiceProvider provider, Type type)
	{
		return Inject(ActivatorUtilities.CreateInstance(provider, type), provider)!;
	}

	/// <summary>
	/// Fills the [Inject] properties of instance once; an array property gets every registered
	/// element, and a service that is not registered leaves its property unset.
	/// </summary>
	public static object? Inject(object? instance, IServiceProvider provider)
	{
		if (instance == null || !HasInjectProperties(instance.GetType()) || !_filled.TryAdd(instance, instance))
		{
			return instance;
		}

		foreach (var property in InjectProperties(instance.GetType()))
		{
			var type = property.PropertyType.IsArray
				? typeof(IEnumerable<>).MakeGenericType(property.PropertyType.GetElementType()!)
				: property.PropertyType;
			if (provider.GetService(type) is { } value)
			{
				property.SetValue(instance, value);
			}
		}
		return instance;
	}

	private static PropertyInfo[] InjectProperties(Type type)
	{
		return _properties.GetOrAdd(type, t => BaseTypes(t)
			.SelectMany(b => b.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(p => p.CanWrite && p.IsDefined(typeof(InjectAttribute)))
			.ToArray());
	}

	private static IEnumerable<Type> BaseTypes(Type type)
	{
		for (var t = type; t != null; t = t.BaseType)
		{
			yield return t;
		}
	}
}
