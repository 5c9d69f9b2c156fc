// Stand-in for the maker's Torrivo.DependencyInjection assembly: runs every ISetupAction once
// after the container is built.
using Microsoft.Extensions.DependencyInjection;
using Torrivo.AssemblyProbing;
using Torrivo.Config;

namespace Torrivo.DependencyInjection;

public static class SetupActionRunner
{
	/// <summary>
	/// Runs the ISetupAction services registered in the container, then every other ISetupAction
	/// class in the root registry's assemblies (taken from the container when registered as
	/// itself, else created and property-injected): Initialize, then InitializeAsync, once each.
	/// </summary>
	public static async Task RunAsync(IServiceProvider services)
	{
		var actions = services.GetServices<ISetupAction>().ToList();
		var assemblies = services.GetRequiredService<IAssemblyRegistry>().AllAssemblies;

		foreach (var type in ServiceCollectionExtensions.ConcreteClasses(assemblies).Where(t => typeof(ISetupAction).IsAssignableFrom(t) && !t.ContainsGenericParameters))
		{
			if (actions.Any(a => a.GetType() == type))
			{
				continue;
			}
			var action = services.GetService(type) ?? ActivatorUtilities.CreateInstance(services, type);
			actions.Add((ISetupAction)action);
		}

		foreach (var action in actions.Distinct())
		{
			PropertyInjector.Inject(action, services);
			action.Initialize();
			await action.InitializeAsync();
		}
	}
}
