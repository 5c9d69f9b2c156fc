// Stand-in for the sign-in service's pages: authentication/login signs the configured user in and
// returns to returnUrl (or "/"); authentication/logout signs out and goes to "/".
using Microsoft.AspNetCore.Components;

namespace Torrivo.SignIn;

[Route("authentication/login")]
public class StandInLoginPage : ComponentBase
{
	[Inject]
	public required StandInAuthenticationStateProvider SignIn { private get; init; }

	[Inject]
	public required NavigationManager NavMgr { private get; init; }

	[SupplyParameterFromQuery]
	public string? ReturnUrl { get; set; }

	protected override void OnInitialized()
	{
		SignIn.SignIn();
		NavMgr.NavigateTo(string.IsNullOrEmpty(ReturnUrl) ? "/" : ReturnUrl);
	}
}

[Route("authentication/logout")]
public class StandInLogoutPage : ComponentBase
{
	[Inject]
	public required StandInAuthenticationStateProvider SignIn { private get; init; }

	[Inject]
	public required NavigationManager NavMgr { private get; init; }

	protected override void OnInitialized()
	{
		SignIn.SignOut();
		NavMgr.NavigateTo("/");
	}
}
