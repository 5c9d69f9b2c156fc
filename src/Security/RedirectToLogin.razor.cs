using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Security
{
    /// <summary>
    /// Push the user to the Authentication Component/page via a relative redirect while injecting the return URL
    /// </summary>
    [Authorize]
    public partial class RedirectToLogin : ComponentBase
    {
        [Inject]
        public required NavigationManager NavMgr { protected get; init; }

        protected override void OnInitialized()
        {
            // The current address is escaped so it survives as a single query value for the return
            // after login.
            NavMgr.NavigateTo("authentication/login?returnUrl=" + Uri.EscapeDataString(NavMgr.Uri), forceLoad: false);
        }
    }
}
