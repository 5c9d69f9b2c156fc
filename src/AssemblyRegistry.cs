/*
 * Builds the list of Torrivo assemblies that this web UI module pulls in, then records its own
 * assembly as the host. BuildAssemblyList asks a virtual predicate before each AddUniqueFrom call,
 * so a subclass can drop one entry by overriding that predicate alone. Every predicate returns
 * true by default, and AssemblyRegistry is the concrete form with no overrides.
 */
using Torrivo.AssemblyProbing;

namespace Torrivo.Web.UI
{
    /// <summary>
    /// Each Torrivo assembly is added unless a subclass overrides its ShouldAdd method to return
    /// false, so a host can drop a module without copying this list.
    /// </summary>
    public abstract class BaseGeneratedAssemblyRegistry : BaseAssemblyRegistry
    {
		/// <summary>
		/// Assemblies are added in the order listed here. SetHostAssembly runs last, after every
		/// predicate has been asked.
		/// </summary>
		protected override void BuildAssemblyList() {
			if (ShouldAddTorrivoAssemblyProbingAssembly()) {
				this.AddUniqueFrom<Torrivo.AssemblyProbing.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoCommonLocalisationAssembly()) {
				this.AddUniqueFrom<Torrivo.Common.Localisation.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoConfigAssembly()) {
				this.AddUniqueFrom<Torrivo.Config.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoDependencyInjectionAssembly()) {
				this.AddUniqueFrom<Torrivo.DependencyInjection.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoJsonAssembly()) {
				this.AddUniqueFrom<Torrivo.Json.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoMappingAssembly()) {
				this.AddUniqueFrom<Torrivo.Mapping.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoNetworkingAssembly()) {
				this.AddUniqueFrom<Torrivo.Networking.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoUtilitiesAssembly()) {
				this.AddUniqueFrom<Torrivo.Utilities.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoWebSharedAssembly()) {
				this.AddUniqueFrom<Torrivo.Web.Shared.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoWebUIDialogAssembly()) {
				this.AddUniqueFrom<Torrivo.Web.UI.Dialog.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoWebUIPopupAssembly()) {
				this.AddUniqueFrom<Torrivo.Web.UI.Popup.AssemblyRegistry>();
			}
			if (ShouldAddTorrivoWebUIWindowUtilitiesAssembly()) {
				this.AddUniqueFrom<Torrivo.Web.UI.WindowUtilities.AssemblyRegistry>();
			}

			// typeof names this base class, so the host stays this assembly even when the subclass
			// doing the build lives in another assembly.
			this.SetHostAssembly(typeof(BaseGeneratedAssemblyRegistry).Assembly);
		}

		/// <summary>
		/// Each default of true means the entry is kept. Overriding one predicate to return false
		/// skips only that single AddUniqueFrom call.
		/// </summary>
		protected virtual bool ShouldAddTorrivoAssemblyProbingAssembly() => true;

		protected virtual bool ShouldAddTorrivoCommonLocalisationAssembly() => true;

		protected virtual bool ShouldAddTorrivoConfigAssembly() => true;

		protected virtual bool ShouldAddTorrivoDependencyInjectionAssembly() => true;

		protected virtual bool ShouldAddTorrivoJsonAssembly() => true;

		protected virtual bool ShouldAddTorrivoMappingAssembly() => true;

		protected virtual bool ShouldAddTorrivoNetworkingAssembly() => true;

		protected virtual bool ShouldAddTorrivoUtilitiesAssembly() => true;

		protected virtual bool ShouldAddTorrivoWebSharedAssembly() => true;

		protected virtual bool ShouldAddTorrivoWebUIDialogAssembly() => true;

		protected virtual bool ShouldAddTorrivoWebUIPopupAssembly() => true;

		protected virtual bool ShouldAddTorrivoWebUIWindowUtilitiesAssembly() => true;
	}

	/// <summary>
	/// It overrides nothing, so all twelve predicates return true and every listed assembly is
	/// added.
	/// </summary>
	public class AssemblyRegistry : BaseGeneratedAssemblyRegistry { }
}
