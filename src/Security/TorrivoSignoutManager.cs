using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Security
{
    /// <summary>
    /// Signs out by a relative navigation to the sign-out page, which ends the session and returns
    /// the user.
    /// </summary>
    public class TorrivoSignoutManager : ITorrivoSignoutManager
    {
        [Torrivo.DependencyInjection.Inject]
        public required NavigationManager NavMgr { protected get; init; }

        public Task SignOut()
        {
            NavMgr.NavigateTo("authentication/logout", forceLoad: false);
            return Task.CompletedTask;
        }
    }
}
