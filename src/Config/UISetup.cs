/*
 * Copies settings into the shared UIGlobalConfig during setup. Authentication stays enabled unless
 * the TorrivoSpaOAuthSettings section marks it disabled.
 */
using Torrivo.AssemblyProbing;
using Torrivo.Config;
using Torrivo.DependencyInjection;
using Torrivo.Networking;
using Microsoft.Extensions.Configuration;

namespace Torrivo.Web.UI.Config;

public class UISetup : ISetupAction
{
    [Inject]
    public required UIGlobalConfig UIConfig { private get; init; }

    [Inject]
    public required IConfiguration Config { private get; init; }

    [Inject]
    public required IAssemblyRegistry RootAssemblyRegistry { private get; init; }

    public void Initialize()
    {
        var authSettings = Config.GetSettings<TorrivoOAuthSettings>("TorrivoSpaOAuthSettings");

        UIConfig.EnableAuth = !authSettings.Disabled;

        // Assemblies are filled only when none was set earlier.
        if (UIConfig.AppAssembly == null)
        {
            UIConfig.AppAssembly = GetType().Assembly;
            // Where is deferred, so AdditionalAssemblies re-reads AllAssemblies each time it is
            // enumerated.
            UIConfig.AdditionalAssemblies = RootAssemblyRegistry.AllAssemblies.Where(a => a != UIConfig.AppAssembly);
        }
    }
}
