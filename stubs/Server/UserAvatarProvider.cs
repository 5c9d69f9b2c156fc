// Stand-in for the product's API server: users' avatars from its data.
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Services;

namespace Torrivo.Server;

public class UserAvatarProvider(ServerData data) : IUserAvatarProvider
{
	public Task<UserAvatarResultModel> GetUserAvatar(Guid tenantManagementUserId)
	{
		var user = data.Users.FirstOrDefault(u => u.Id == tenantManagementUserId);
		return Task.FromResult(new UserAvatarResultModel { UserFound = user != null, Avatar = user?.Avatar });
	}
}
