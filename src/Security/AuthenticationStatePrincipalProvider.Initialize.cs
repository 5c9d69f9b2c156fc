/*
 * Gives the partial provider class an overridable Initialize hook whose base version does nothing,
 * so derived classes can supply their own setup.
 */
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
    /// <summary>
    /// The body is empty, so an override need not call the base method.
    /// </summary>
    protected virtual void Initialize() { }
}
