// Stand-in for the sign-in service (the OAuth identity provider the SPA signs in with): one
// configured user (configuration section "StandInSignIn") who is signed out at start and is
// signed in and out by the stand-in's authentication/login and authentication/logout pages.
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Torrivo.Config;
using Torrivo.Web.Shared.Models.Avatars;

namespace Torrivo.SignIn;

/// <summary>
/// The configured user (section "StandInSignIn").
/// </summary>
public class StandInSignInSettings
{
	public string Name { get; set; } = "";

	public string Email { get; set; } = "";

	public string FirstName { get; set; } = "";

	public string LastName { get; set; } = "";

	public string TenantName { get; set; } = "";

	public AvatarModel? Avatar { get; set; }
}

public class StandInAuthenticationStateProvider(IConfiguration configuration) : AuthenticationStateProvider
{
	private AuthenticationState _state = new(new ClaimsPrincipal(new ClaimsIdentity()));

	public StandInSignInSettings User { get; } = configuration.GetSettings<StandInSignInSettings>("StandInSignIn");

	public bool SignedIn => _state.User.Identity?.IsAuthenticated == true;

	public override Task<AuthenticationState> GetAuthenticationStateAsync() => Task.FromResult(_state);

	public void SignIn() => Set(new ClaimsIdentity([new Claim(ClaimTypes.Name, User.Name), new Claim(ClaimTypes.Email, User.Email)], "StandInSignIn"));

	public void SignOut() => Set(new ClaimsIdentity());

	private void Set(ClaimsIdentity identity)
	{
		_state = new AuthenticationState(new ClaimsPrincipal(identity));
		NotifyAuthenticationStateChanged(Task.FromResult(_state));
	}
}
