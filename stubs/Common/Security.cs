// Stand-in for the maker's Torrivo.Common.Security assembly: access to the current user. The UI
// project declares other types of this namespace itself.
using System.Security.Claims;

namespace Torrivo.Common.Security;

public interface IPrincipalProvider
{
	/// <summary>
	/// Null until a user is known.
	/// </summary>
	ClaimsPrincipal? Principal { get; }
}
