/*
 * Renders a 1px marker element and, after the first render, imports a JavaScript module and passes
 * it this component's .NET reference and the marker's element reference. The script calls back
 * into the two JSInvokable methods when the marker enters or leaves the viewport. Each one updates
 * IsInViewport and, unless Disable is set, awaits the matching callback, while BuildRenderTree
 * includes OnLoadTemplate only when executingAction is true. DisposeAsync releases the script side
 * and both references.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;

namespace Torrivo.Web.UI.Components
{
    [Authorize]
	public class ScrollVisibilityLoader : ComponentBase, IAsyncDisposable
	{
		private DotNetObjectReference<ScrollVisibilityLoader>? _selfReference;
		private ElementReference domReference;
		private IJSObjectReference? moduleRef;

		private bool executingAction;

		public bool IsInViewport { get; private set; } = false;

		[Parameter]
		public EventCallback OnEnterViewport { get; set; }

		[Parameter]
		public EventCallback OnExitViewport { get; set; }

		[Parameter]
		public RenderFragment OnLoadTemplate { get; set; }

		[Parameter]
		public bool Disable { get; set; }

		[Inject]
		public required IJSRuntime JSRuntime { get; set; }

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			if(firstRender)
			{
				// This reference is created once. The script uses it to call the JSInvokable
				// methods, and DisposeAsync releases it.
				_selfReference = DotNetObjectReference.Create(this);

				var jsModulePath = $"./Torrivo/js/scroll-visibility-loader.js";
				moduleRef = await JSRuntime.InvokeAsync<IJSObjectReference>("import", jsModulePath);

				// domReference is already filled here because the reference capture in
				// BuildRenderTree runs during the first render, before OnAfterRenderAsync.
				await moduleRef.InvokeVoidAsync("init", _selfReference, domReference);
			}
		}

		[JSInvokable]
		public async Task OnScrollVisibilityLoaderEnterViewport()
		{
			// This is set even when Disable is true, so IsInViewport follows the marker whether or
			// not callbacks run.
			this.IsInViewport = true;
			if (!Disable)
			{
				// While this is true, any render includes OnLoadTemplate. The StateHasChanged
				// after the await renders again without it.
				this.executingAction = true;
				await this.OnEnterViewport.InvokeAsync();
				this.executingAction = false;

				StateHasChanged();
			}
		}

		[JSInvokable]
		public async Task OnScrollVisibilityLoaderExitViewport()
		{
			this.IsInViewport = false;
			if (!Disable)
			{
				this.executingAction = true;
				await this.OnExitViewport.InvokeAsync();
				this.executingAction = false;

				StateHasChanged();
			}
		}

		public async ValueTask DisposeAsync()
		{
			// Both are assigned only in the first-render branch, so a component disposed before
			// then skips the script call.
			if (moduleRef != null && _selfReference != null)
			{
				await moduleRef.InvokeVoidAsync("dispose", _selfReference);
				await moduleRef.DisposeAsync();
				_selfReference.Dispose();
			}
		}

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "scroll-visibility-loader");
			builder.AddAttribute(1, "disable", Disable);
			builder.OpenElement(2, "scroll-observer");
			builder.AddAttribute(3, "style", "display: block; height:1px;");
			builder.AddElementReferenceCapture(4, (value) => {
			domReference = value;
			}
			);
			builder.CloseElement();
			if(executingAction){
			builder.AddContent(5, OnLoadTemplate);
			}
			builder.CloseElement();
		}
	}
}
