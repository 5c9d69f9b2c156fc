using Torrivo.Web.Shared.Monitoring.Branding;
using Torrivo.Web.UI;
using Torrivo.Web.UI.Services;
using Torrivo.Web.UI.Components.Loaders;
using Torrivo.Web.UI.Components.NotFound;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Torrivo.Web.UI.Components.Notifications;
using Torrivo.Web.UI.Security;
using Microsoft.AspNetCore.Components.Web;
using Torrivo.Web.UI.Config;

namespace Torrivo.Web.UI;

[Authorize]
public class TorrivoApp : ComponentBase
{
	[Inject]
	private UIGlobalConfig _config { get; init; } = default!;

	/// <summary>
	/// Sequence numbers are fixed per source position; keep them unique and stable, or the renderer
	/// diffs frames wrongly.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<CascadingTorrivoApp>(0);
		__builder.AddAttribute(1, "ChildContent", (RenderFragment<UIGlobalConfig>)((config) => (__builder2) => {
			// With auth disabled a plain RouteView is used, so no authentication state is cascaded
			// and RedirectToLogin is never reached.
			if (!config.EnableAuth)
			{
				__builder2.OpenComponent<Router>(2);
				// This branch reads AppAssembly from the injected config while the auth branch
				// reads it from the cascaded parameter; both come from UIGlobalConfig.
				__builder2.AddComponentParameter(3, "AppAssembly", _config.AppAssembly);
				__builder2.AddComponentParameter(4, "PreferExactMatches", (bool)(true));
				__builder2.AddComponentParameter(5, "AdditionalAssemblies", config.AdditionalAssemblies);
				__builder2.AddAttribute(6, "Found", (RenderFragment<RouteData>)((routeData) => (__builder3) => {
					__builder3.OpenComponent<RouteView>(7);
					__builder3.AddComponentParameter(8, "RouteData", routeData);
					__builder3.AddComponentParameter(9, "DefaultLayout", config.LayoutType);
					__builder3.CloseComponent();
				}
				));
				__builder2.AddAttribute(10, "NotFound", (RenderFragment)((__builder3) => {
					__builder3.OpenComponent<NotFoundHandler>(11);
					__builder3.CloseComponent();
				}
				));
				__builder2.CloseComponent();
				// Return keeps the auth-wrapped router below from also rendering.
				return;
			}
			// CascadingAuthenticationState must wrap the Router so AuthorizeRouteView can read the
			// user's authentication state.
			__builder2.OpenComponent<CascadingAuthenticationState>(12);
			__builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) => {
				__builder3.OpenComponent<Router>(14);
				__builder3.AddComponentParameter(15, "AppAssembly", config.AppAssembly);
				__builder3.AddComponentParameter(16, "PreferExactMatches", (bool)(true));
				__builder3.AddComponentParameter(17, "AdditionalAssemblies", config.AdditionalAssemblies);
				__builder3.AddAttribute(18, "Found", (RenderFragment<RouteData>)((routeData) => (__builder4) => {
					__builder4.OpenComponent<AuthorizeRouteView>(19);
					__builder4.AddComponentParameter(20, "RouteData", routeData);
					__builder4.AddComponentParameter(21, "DefaultLayout", config.LayoutType);
					// Unauthorised users are sent to login instead of seeing the page.
					__builder4.AddAttribute(22, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (__builder5) => {
						__builder5.OpenComponent<RedirectToLogin>(23);
						__builder5.CloseComponent();
					}
					));
					// Shown while the authorisation check is still pending.
					__builder4.AddAttribute(24, "Authorizing", (RenderFragment)((__builder5) => {
						__builder5.OpenComponent<PageLoader>(25);
						__builder5.CloseComponent();
					}
					));
					__builder4.CloseComponent();
				}
				));
				__builder3.AddAttribute(26, "NotFound", (RenderFragment)((__builder4) => {
					__builder4.OpenComponent<NotFoundHandler>(27);
					__builder4.CloseComponent();
				}
				));
				__builder3.CloseComponent();
			}
			));
			__builder2.CloseComponent();
		}
		));
		__builder.CloseComponent();
	}
}
