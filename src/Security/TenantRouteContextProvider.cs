/*
 * Extracts a tenant id from the query string of the browser's current URL, using the query key
 * supplied by the tenant switch URL helper.
 */
using Torrivo.DependencyInjection;
using Torrivo.Networking;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Web;

namespace Torrivo.Web.UI.Security
{
    public class TenantRouteContextProvider
    {
        [Torrivo.DependencyInjection.Inject]
        public required NavigationManager _navMgr { protected get; init; }

        [Torrivo.DependencyInjection.Inject]
        public required TenantSwitchUrlHelper _urlHelper { protected get; init; }

        [Torrivo.DependencyInjection.Inject]
        public required ILogger<TenantRouteContextProvider> _logger { protected get; init; }

        /// <summary>
        /// Returns null when the key is absent, has no value, or its first value is not a GUID. For
        /// example, with ?key=abc&amp;key=&lt;guid&gt; only "abc" is tried, so the result is null.
        /// </summary>
        public virtual Guid? GetRouteTenantId()
        {
            var navUrl = new Uri(_navMgr.Uri);
            _logger.LogDebug($"route tenant raw uri: {navUrl}");

            var queryParams = HttpUtility.ParseQueryString(navUrl.Query);

            Guid? tenantId = null;
            var tenantSwitchQueryKey = _urlHelper.GetTenantSwitchQueryKey();
            // AllKeys.Contains is an exact, case-sensitive string comparison, so the key must
            // match in case.
            if (queryParams.AllKeys.Contains(tenantSwitchQueryKey))
            {
                var tenantIdStr = queryParams.GetValues(tenantSwitchQueryKey)?.FirstOrDefault();
                if (Guid.TryParse(tenantIdStr, out Guid tenantIdVal))
                {
                    _logger.LogDebug($"found tenant id: {tenantIdVal}");
                    tenantId = tenantIdVal;
                }
            }

            return tenantId;
        }
    }
}
