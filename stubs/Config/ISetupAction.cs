// Stand-in for the maker's Torrivo.Config assembly: an action that runs once after the container
// is built (see Torrivo.DependencyInjection.SetupActionRunner).
namespace Torrivo.Config;

/// <summary>
/// Implementers override only the method they need; the runner calls Initialize, then InitializeAsync.
/// </summary>
public interface ISetupAction
{
	void Initialize() { }

	Task InitializeAsync() => Task.CompletedTask;
}
