namespace Torrivo.Web.UI.Components
{
	using Microsoft.AspNetCore.Components;

	/// <summary>
	/// Used to display content within a <see cref="SectionOutlet"/>.
	/// </summary>
	public class SectionContent : IComponent, IDisposable
	{
		/// <summary>
		/// Set in Attach, which Blazor calls before the first SetParametersAsync.
		/// </summary>
		private SectionRegistry? _registry;
		/// <summary>
		/// Gets or sets the name of the annotated page outlet to display the content in.
		/// </summary>
		[Parameter, EditorRequired]
		public string Name { get; set; } = "";

		/// <summary>
		/// Gets or sets the content to be displayed.
		/// </summary>
		[Parameter, EditorRequired]
		public required RenderFragment ChildContent { get; set; }

		/// <inheritdoc />
		public void Attach(RenderHandle renderHandle) => _registry = SectionRegistry.GetRegistry(renderHandle);

		/// <inheritdoc />
		public Task SetParametersAsync(ParameterView parameters)
		{
			if (_registry == null)
			{
				throw new InvalidOperationException($"{nameof(_registry)} was not set.  This should have happened in the 'Attach' method and is unexpected.");
			}

			// copy the new parameter values onto this instance
			parameters.SetParameterProperties(this);

			// Announce the content
			_registry.SetContent(this.Name, this, this.ChildContent);

			// Nothing renders here; the content appears in every SectionOutlet subscribed under
			// the same Name.
			return Task.CompletedTask;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Remove from the registry so we don't keep reference to it forever
			if (_registry != null)
			{
				// Outlets are cleared only if this instance was the last one to set content for
				// the Name.
				_registry.RemoveContent(this.Name, this);
			}
		}
	}
}
