namespace Torrivo.Web.UI.Components
{
	using Microsoft.AspNetCore.Components;

	/// <summary>
	/// Shows the content that a <see cref="SectionContent"/> of the same Name sets, or its own
	/// ChildContent while there is none.
	/// </summary>
	public class SectionOutlet : IComponent, IDisposable
	{
		/// <summary>
		/// Sent by the registry when the content is removed, so the outlet falls back to ChildContent.
		/// </summary>
		public static readonly RenderFragment EmptyContent = _ => { };

		private RenderHandle _renderHandle;
		private SectionRegistry? _registry;
		private string? _subscribedName;
		private RenderFragment? _content;

		[Parameter, EditorRequired]
		public string Name { get; set; } = "";

		[Parameter]
		public RenderFragment? ChildContent { get; set; }

		public void Attach(RenderHandle renderHandle)
		{
			_renderHandle = renderHandle;
			_registry = SectionRegistry.GetRegistry(renderHandle);
		}

		public Task SetParametersAsync(ParameterView parameters)
		{
			parameters.SetParameterProperties(this);

			if (_subscribedName != Name)
			{
				if (_subscribedName != null)
				{
					_registry!.Unsubscribe(_subscribedName, ContentChanged);
				}
				_registry!.Subscribe(Name, ContentChanged);
				_subscribedName = Name;
			}

			Render();
			return Task.CompletedTask;
		}

		private void ContentChanged(RenderFragment content)
		{
			_content = content == EmptyContent ? null : content;
			Render();
		}

		private void Render() => _renderHandle.Render(_content ?? ChildContent ?? EmptyContent);

		public void Dispose()
		{
			if (_subscribedName != null)
			{
				_registry?.Unsubscribe(_subscribedName, ContentChanged);
			}
		}
	}
}
