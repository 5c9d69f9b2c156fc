// Stand-in for the API server's user context service: the configured user and tenant while signed
// in, an empty context while signed out.
using Torrivo.Web.Shared.Models.Tenants;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.Shared.Services;

namespace Torrivo.SignIn;

public class StandInUserContextModelProvider(StandInAuthenticationStateProvider signIn) : IUserContextModelProvider
{
	public Task<UserContextModel> GetUserContext()
	{
		var user = signIn.User;
		return Task.FromResult(signIn.SignedIn
			? new UserContextModel
			{
				User = new UserModel { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, Avatar = user.Avatar },
				Tenant = new TenantModel { Name = user.TenantName },
			}
			: new UserContextModel());
	}
}
