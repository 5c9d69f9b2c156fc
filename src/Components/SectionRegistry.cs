using Microsoft.AspNetCore.Components;
using System.Runtime.CompilerServices;

namespace Torrivo.Web.UI.Components
{
	/// <summary>
	/// Connects the <see cref="SectionOutlet"/> to the <see cref="SectionContent"/>.
	/// </summary>
	internal class SectionRegistry
	{
		/// <summary>
		/// A collection of registrations based on the <see cref="Dispatcher"/> the instance belongs to.
		/// </summary>
		private static readonly ConditionalWeakTable<Dispatcher, SectionRegistry> _registries = new ConditionalWeakTable<Dispatcher, SectionRegistry>();

		/// <summary>
		/// Gets a <see cref="SectionRegistry"/> for the provided <see cref="RenderHandle"/> 
		/// </summary>
		/// <param name="renderHandle">The renderHandle from the component.  Subsequent calls with renderHandle's that share the same 
		/// <see cref="Dispatcher"/> return the same <see cref="SectionRegistry"/>  </param>
		/// <returns></returns>
		public static SectionRegistry GetRegistry(RenderHandle renderHandle)
		{
			// There is one registry per Dispatcher; the weak table lets a registry be collected
			// together with its Dispatcher.
			return _registries.GetOrCreateValue(renderHandle.Dispatcher);
		}

		/// <summary>
		/// All of the <see cref="SectionOutlet"/>'s that subscribe to the registry.
		/// </summary>
		private Dictionary<string, Registration> _subscriptions = new();

		/// <summary>
		/// Subscribes an action to a named outlet.  This occurs every time a <see cref="SectionOutlet"/> is created.
		/// </summary>
		/// <param name="name">The name of the <see cref="SectionOutlet"/> we are subscribing to.</param>
		/// <param name="callback">The callback to invoke when the content is switched.  This occurs when a <see cref="SectionContent"/> with
		/// matching name is applied to the <see cref="SectionOutlet"/>.  The callback is not invoked immediately and should be invoked after the
		/// call to <see cref="SetContent(string, object, RenderFragment)"/> or <see cref="RemoveContent(string, object)"/>.</param>
		public void Subscribe(string name, Action<RenderFragment> callback)
		{
			// Try to find an existing registration
			if (!_subscriptions.TryGetValue(name, out var registration))
			{
				registration = new();  // Create it if it doesn't exist;
				_subscriptions.Add(name, registration);
			}

			// One name can have several outlets, and each of them receives every content update.
			registration.OutletRenderList.Add(callback);
		}

		/// <summary>
		/// Removes a subscription.  This occurs every time a <see cref="SectionOutlet"/> is disposed.
		/// </summary>
		/// <param name="name">The name of outlet to remove the subscription from.</param>
		/// <param name="callback">The callback to remove.</param>
		public void Unsubscribe(string name, Action<RenderFragment> callback)
		{
			if (_subscriptions.TryGetValue(name, out var registration))
			{
				// The Registration stays in the dictionary even when no outlets remain, so its
				// LastContentSetter survives outlets being recreated.
				registration.OutletRenderList.Remove(callback);
			}
		}

		/// <summary>
		/// Sets the content of the outlet for the named <see cref="SectionOutlet"/>.
		/// </summary>
		/// <param name="name">The name of the <see cref="SectionOutlet"/> to set the content for.</param>
		/// <param name="sender">The <see cref="SectionContent"/> used to set the content.  When the
		/// <see cref="SectionContent"/> is getting disposed, it identifies itself to validate
		/// a new SectionContent hasn't set the content already and don't reset it.</param>
		/// <param name="content">The content</param>
		public void SetContent(string name, object sender, RenderFragment content)
		{
			// When no outlet has ever subscribed to the name, the content is dropped and no setter
			// is recorded, so an outlet added later starts empty.
			if (_subscriptions.TryGetValue(name, out var registration))
			{
				// Example: A sets content, then B sets content, then A is disposed.
				// LastContentSetter is B, so A's RemoveContent is ignored and B's content stays.
				registration.LastContentSetter = sender;

				// Go through all of the outlets attached to this name and display the content in them
				foreach (var action in registration.OutletRenderList)
				{
					// Callbacks run synchronously, in the order the outlets subscribed.
					action.Invoke(content);
				}
			}
		}

		/// <summary>
		/// Remove the content of the outlet for the named <see cref="SectionOutlet"/>.  This occurs when the
		/// <see cref="SectionContent"/> is getting disposed.
		/// </summary>
		/// <param name="name">The name of the <see cref="SectionOutlet"/> to remove the content from.</param>
		/// <param name="sender">The <see cref="SectionContent"/> that is requesting to remove the content.
		/// We compare this to the last one that set the content and only remove it if we are the last setter.</param>
		public void RemoveContent(string name, object sender)
		{
			// This is a reference comparison, so only the exact instance that last set the content
			// can clear it.
			if (_subscriptions.TryGetValue(name, out var registration) && registration.LastContentSetter == sender)
			{
				foreach (var action in registration.OutletRenderList)
				{
					// Every outlet under the name is blanked, not only the one the sender's
					// content was shown in.
					action.Invoke(SectionOutlet.EmptyContent);
				}
			}
		}

		public class Registration
		{
			/// <summary>
			/// The last <see cref="SectionContent"/> to set the content for this outlet.
			/// When we are handling the dispose for a SectionContent, we compare it to this value so that we
			/// don't clear the content if it is owned by someone else.
			/// </summary>
			public object? LastContentSetter;

			/// <summary>
			/// Actions to invoke when the content is set.  Generally, this is just a single Action from a SectionOutlet.  However, it could be
			/// multiple if the user renders 2 or more of the same outlets.  A new outlet is added when each SectionOutlet component is created.
			/// </summary>
			public List<Action<RenderFragment>> OutletRenderList = new();
		}
	}
}
