using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Services;

public class ServiceProviderComponentActivator : IComponentActivator
{
    private readonly IServiceProvider _provider;

    public ServiceProviderComponentActivator(IServiceProvider provider)
    {
        _provider = provider;
    }

    /// <summary>
    /// Creates an instance of the component given from the DI container
    /// Required to get injected dependencies to be injected into blazor components
    /// </summary>
    /// <param name="componentType"></param>
    /// <returns></returns>
    public IComponent CreateInstance(Type componentType)
    {
        // Components registered in the container come from it. Any other type falls back to
        // Activator.CreateInstance, which needs a public parameterless constructor.
        return (IComponent?)_provider.GetService(componentType) ?? (IComponent)Activator.CreateInstance(componentType)!;
    }
}
