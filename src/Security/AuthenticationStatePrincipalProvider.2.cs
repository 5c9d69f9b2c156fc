using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;
using Torrivo.Common.Security;
using Torrivo.Config;
using Torrivo.Networking;
using Torrivo.Utilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Torrivo.Web.UI.Security;

public partial class AuthenticationStatePrincipalProvider : IPrincipalProvider, ISetupAction
{
    public ClaimsPrincipal Principal => _principal;

    protected virtual void Initialize() { }

    /// <summary>
    /// Returns before subscribing when sign-in is disabled, so Principal then keeps whatever
    /// _principal already holds and never follows sign-in changes.
    /// </summary>
    protected virtual async Task InitializeAsync()
    {
        var torrivoOAuthSettings = _config.GetSettings<TorrivoOAuthSettings>("TorrivoSpaOAuthSettings");

        if (torrivoOAuthSettings.Disabled)
        {
            return;
        }

        // Subscribes before the initial read so a state change during the await is not missed; an
        // earlier handler completion can still be overwritten by this read.
        _authenticationStateProvider.AuthenticationStateChanged += _authenticationStateProvider_AuthenticationStateChanged;
        // make sure that, initially, we also have the auth state! is wierd, but seems to be the only way
        var authenticationState = await _authenticationStateProvider.GetAuthenticationStateAsync();
        _principal = authenticationState.User;
    }

    /// <summary>
    /// async void: an exception from the awaited task is not observed by any caller.
    /// </summary>
    private async void _authenticationStateProvider_AuthenticationStateChanged(Task<AuthenticationState> task)
    {
        var authenticationState = await task;
        _principal = authenticationState.User;
    }
}
