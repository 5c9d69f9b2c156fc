/*
 * Keeps the current user's ClaimsPrincipal in memory for consumers of IPrincipalProvider.
 * InitializeAsync runs as a setup action and reads the OAuth settings. Unless they are disabled,
 * it subscribes to authentication state changes and stores the initial user. The change handler
 * then overwrites the stored principal whenever the state changes. Principal stays null until
 * initialisation has read a state.
 */
using Torrivo.Common.Security;
using Torrivo.Config;
using Torrivo.DependencyInjection;
using Torrivo.Networking;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Security.Claims;

namespace Torrivo.Web.UI.Security
{
    public partial class AuthenticationStatePrincipalProvider : IPrincipalProvider, ISetupAction
    {
        private ClaimsPrincipal? _principal;

        [Inject]
        public required AuthenticationStateProvider _authenticationStateProvider { protected get; init; }

        [Inject]
        public required ILogger<AuthenticationStatePrincipalProvider> _logger { protected get; init; }

        [Inject]
        public required IConfiguration _config { protected get; init; }

        public ClaimsPrincipal? Principal => _principal;

        public virtual async Task InitializeAsync()
        {
            // When the settings mark authentication as disabled, no subscription is made and
            // Principal remains null.
            var authSettings = _config.GetSettings<TorrivoOAuthSettings>("TorrivoSpaOAuthSettings");
            if (authSettings.Disabled)
            {
                return;
            }

            // null is not unusual where the actual injections won't have been firmed up
            if (_authenticationStateProvider == null)
            {
                return;
            }

            // Subscribing before the initial read means a change raised while the first state is
            // being fetched still reaches the handler.
            _authenticationStateProvider.AuthenticationStateChanged += _authenticationStateProvider_AuthenticationStateChanged;
            _principal = (await _authenticationStateProvider.GetAuthenticationStateAsync()).User;
        }

        private async void _authenticationStateProvider_AuthenticationStateChanged(Task<AuthenticationState> task)
        {
            _principal = (await task).User;
        }
    }
}
