using Torrivo.DependencyInjection;
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Services;
using System.Collections.Concurrent;

namespace Torrivo.Web.UI.Components.Avatars
{
    /// <summary>
    /// Caches avatars to reduce unnecessary network/db load, in the avatar component.
    /// </summary>
    public class UserAvatarCache
    {
        public event EventHandler OnCacheFlushed;


        /// <summary>
        /// The value is the Task, not its result, so concurrent requests for the same user share a
        /// single provider call.
        /// </summary>
        ConcurrentDictionary<Guid, Task<AvatarModel>> _cache = new ();

        [InjectAttribute]
        public required IUserAvatarProvider _avatarProvider { private get; init; }


        public async Task<AvatarModel> GetUserAvatar(Torrivo.Web.Shared.Models.Users.UserInfoModel userInfo)
        {
            // A null result or failed task stays cached until Flush; the key is
            // TenantManagementUserId, not Id.
            return await _cache.GetOrAdd(userInfo.TenantManagementUserId, GetFunc);
        }

        /// <summary>
        /// Useful for developers to ensure global updates when image is 'Update'd, etc.
        /// </summary>
        public void Flush()
        {
            // Subscribers get the event only after the cache is empty, so they re-fetch fresh
            // avatars.
            _cache.Clear();
            OnCacheFlushed?.Invoke(this, new EventArgs());
        }


        async Task<AvatarModel> GetFunc(Guid tenantManagementUserId)
        {
            var res = await _avatarProvider.GetUserAvatar(tenantManagementUserId);

            if (res.UserFound && res.Avatar != null)
                return res.Avatar;
            else
                return null;
        }
    }
}
