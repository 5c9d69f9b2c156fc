/*
 * Acts as the root component: it renders CascadingTorrivoApp and gives it a child template that
 * chooses routing by config.EnableAuth. With auth off, a plain Router shows matched pages in a
 * RouteView and unmatched routes in NotFoundHandler. With auth on, the Router sits inside
 * CascadingAuthenticationState and matched pages go through AuthorizeRouteView. There, a user who
 * is not authorized gets RedirectToLogin, PageLoader is shown while authorization is pending, and
 * unmatched routes still go to NotFoundHandler. Both branches use config.LayoutType as the default
 * layout.
 */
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

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<CascadingTorrivoApp>(0);
		// Here config is the value that CascadingTorrivoApp passes in, which is its own injected
		// UIGlobalConfig. Only the non-auth AppAssembly reads this component's _config instead.
		builder.AddAttribute(1, "ChildContent", (RenderFragment<UIGlobalConfig>)((config) => (appBuilder) => {
			if (!config.EnableAuth)
			{
				appBuilder.OpenComponent<Router>(2);
				appBuilder.AddComponentParameter(3, "AppAssembly", _config.AppAssembly);
				appBuilder.AddComponentParameter(4, "PreferExactMatches", true);
				appBuilder.AddComponentParameter(5, "AdditionalAssemblies", config.AdditionalAssemblies);
				appBuilder.AddAttribute(6, "Found", (RenderFragment<RouteData>)((routeData) => (routeBuilder) => {
					routeBuilder.OpenComponent<RouteView>(7);
					routeBuilder.AddComponentParameter(8, "RouteData", routeData);
					// LayoutType is applied to any routed page that does not declare its own
					// layout.
					routeBuilder.AddComponentParameter(9, "DefaultLayout", config.LayoutType);
					routeBuilder.CloseComponent();
				}
				));
				appBuilder.AddAttribute(10, "NotFound", (RenderFragment)((notFoundBuilder) => {
					notFoundBuilder.OpenComponent<NotFoundHandler>(11);
					notFoundBuilder.CloseComponent();
				}
				));
				appBuilder.CloseComponent();
				// Returning ends the fragment, so the auth markup is never emitted in this case.
				// The sequence numbers differ between branches (2–11 here, 12–27 below), so the
				// renderer treats the two trees as distinct when EnableAuth changes.
				return;
			}
			// CascadingAuthenticationState must wrap the Router so that AuthorizeRouteView below
			// receives the authentication state it checks.
			appBuilder.OpenComponent<CascadingAuthenticationState>(12);
			appBuilder.AddAttribute(13, "ChildContent", (RenderFragment)((authStateBuilder) => {
				authStateBuilder.OpenComponent<Router>(14);
				authStateBuilder.AddComponentParameter(15, "AppAssembly", config.AppAssembly);
				authStateBuilder.AddComponentParameter(16, "PreferExactMatches", true);
				authStateBuilder.AddComponentParameter(17, "AdditionalAssemblies", config.AdditionalAssemblies);
				authStateBuilder.AddAttribute(18, "Found", (RenderFragment<RouteData>)((routeData) => (routeBuilder) => {
					routeBuilder.OpenComponent<AuthorizeRouteView>(19);
					routeBuilder.AddComponentParameter(20, "RouteData", routeData);
					routeBuilder.AddComponentParameter(21, "DefaultLayout", config.LayoutType);
					// Used when a page's authorization requirements fail for the current user.
					// RedirectToLogin is rendered instead of the page.
					routeBuilder.AddAttribute(22, "NotAuthorized", (RenderFragment<AuthenticationState>)((context) => (notAuthorizedBuilder) => {
						notAuthorizedBuilder.OpenComponent<RedirectToLogin>(23);
						notAuthorizedBuilder.CloseComponent();
					}
					));
					// Shown while authentication state is still being resolved, before the
					// authorized or not-authorized outcome is known.
					routeBuilder.AddAttribute(24, "Authorizing", (RenderFragment)((authorizingBuilder) => {
						authorizingBuilder.OpenComponent<PageLoader>(25);
						authorizingBuilder.CloseComponent();
					}
					));
					routeBuilder.CloseComponent();
				}
				));
				// Unmatched routes go to the same NotFoundHandler as in the non-auth branch.
				authStateBuilder.AddAttribute(26, "NotFound", (RenderFragment)((notFoundBuilder) => {
					notFoundBuilder.OpenComponent<NotFoundHandler>(27);
					notFoundBuilder.CloseComponent();
				}
				));
				authStateBuilder.CloseComponent();
			}
			));
			appBuilder.CloseComponent();
		}
		));
		builder.CloseComponent();
	}
}
