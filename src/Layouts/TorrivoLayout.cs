/*
 * Lays out the page: a header holding a menu toggle, the logo and a header section outlet, then a
 * main menu container, then the routed page body. The mobile menu's visibility lives in
 * _mobileMenuHidden. It starts as true, the toggle button flips it, and it is set back to true by
 * a click anywhere in the menu container and by every navigation. OnInitializedAsync loads the
 * logo first and then subscribes to LocationChanged. Dispose removes that subscription.
 */
using Microsoft.AspNetCore.Components.Authorization;
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Torrivo.Web.Shared.Monitoring.Branding;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Components.Loaders;
using Microsoft.AspNetCore.Components.Routing;
using System.Threading.Tasks;
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Components.Menus;
using Torrivo.Web.UI.Security;
using Microsoft.AspNetCore.Authorization;
using Torrivo.Web.UI.Components.Accounts;
using Torrivo.Web.UI.Services;
using Torrivo.Web.UI.Config;

namespace Torrivo.Web.UI.Layouts;

[Authorize]
public class TorrivoLayout : LayoutComponentBase, IDisposable
{
	[Inject]
	public required NavigationManager _navMgr { protected get; init; }

	[Inject]
	public required ILogoProvider _logoProvider { protected get; init; }

	[Inject]
	public required UIGlobalConfig _config { protected get; init; }

	/// <summary>
	/// Stays null until GetLogoSrc completes, so the img first renders with a null src.
	/// </summary>
	private string? logoSrc;
	/// <summary>
	/// True means hidden. It reaches the markup as the string from bool.ToString, so the attribute
	/// reads "True" or "False".
	/// </summary>
	public bool _mobileMenuHidden { get; set; } = true;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "page");
		builder.AddAttribute(2, "torrivo-torrivo-layout");
		builder.OpenElement(3, "header");
		builder.AddAttribute(4, "torrivo-torrivo-layout");
		builder.OpenElement(5, "button");
		builder.AddAttribute(6, "class", "inline menu-toggle");
		// Wrapping ToggleMenu in an EventCallback makes the layout re-render after each click, so
		// the flipped flag shows up at once.
		builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleMenu));
		builder.AddAttribute(8, "aria-label", "hide menu");
		builder.AddAttribute(9, "torrivo-torrivo-layout");
		builder.CloseElement();
		builder.AddMarkupContent(10, "\r\n\t\t");
		builder.OpenElement(11, "img");
		builder.AddAttribute(12, "class", "logo");
		builder.AddAttribute(13, "src", logoSrc);
		builder.AddAttribute(14, "torrivo-torrivo-layout");
		builder.CloseElement();
		builder.AddMarkupContent(15, "\r\n\r\n\t\t");
		builder.OpenComponent<SectionOutlet>(16);
		builder.AddComponentParameter(17, "Name", "header");
		builder.AddAttribute(18, "ChildContent", (RenderFragment)((headerBuilder) => {
			// The AccountWidget is rendered only when auth is enabled, so a non-auth app gets an
			// empty header section.
			if (_config.EnableAuth)
			{
				headerBuilder.OpenComponent<AccountWidget>(19);
				headerBuilder.CloseComponent();
			}
		}
		));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(20, "\r\n\r\n\t");
		builder.OpenElement(21, "main-menu-container");
		// A click inside the container, such as choosing a menu item, hides the mobile menu again.
		builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _mobileMenuHidden = true; }));
		// For example, after a single toggle click the flag is false and the attribute is
		// mobile-hidden="False".
		builder.AddAttribute(23, "mobile-hidden", _mobileMenuHidden.ToString());
		builder.AddAttribute(24, "torrivo-torrivo-layout");
		builder.OpenComponent<MainMenu>(25);
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(26, "\r\n\r\n\t");
		builder.OpenElement(27, "main");
		builder.AddAttribute(28, "torrivo-torrivo-layout");
		builder.AddContent(29, Body);
		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// The await comes before the subscription, so navigation that happens while the logo loads
		// does not reach HandleNavigationChanged.
		logoSrc = await _logoProvider.GetLogoSrc();
		_navMgr.LocationChanged += HandleNavigationChanged;
	}

	private void ToggleMenu()
	{
		_mobileMenuHidden = !_mobileMenuHidden;
	}

	/// <summary>
	/// LocationChanged is a plain .NET event rather than an EventCallback, so the component does
	/// not re-render on its own. StateHasChanged is needed for the hidden menu to show.
	/// </summary>
	private void HandleNavigationChanged(object? sender, LocationChangedEventArgs? args)
	{
		_mobileMenuHidden = true;
		StateHasChanged();
	}

	public void Dispose()
	{
		// Removing the handler stops NavigationManager from calling back into a disposed layout.
		_navMgr.LocationChanged -= HandleNavigationChanged;
	}
}
