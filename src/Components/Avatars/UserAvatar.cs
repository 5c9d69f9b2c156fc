/*
 * Builds the avatar model that the user avatar component shows. A user with a non-empty Id is
 * looked up through the shared UserAvatarCache. Any other user gets initials built locally with
 * the default colour.
 */
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Avatars
{
    [Authorize]
    public partial class UserAvatar
    {
        /// <summary>
        /// Null until OnInitializedAsync runs with a UserInfo, and it stays null when the cache
        /// finds no user or no avatar.
        /// </summary>
        AvatarModel _avatar;

        const string defaultColor = "#ffa500";

        [Parameter] public UserInfoModel UserInfo { get; set; }
        [Inject] UserAvatarCache _avatarCache { get; set; }



        protected override async Task OnInitializedAsync()
        {
            if (UserInfo != null)
                await InitAvatarFromUser(UserInfo);
        }

        private async Task InitAvatarFromUser(UserInfoModel user)
        {
            if (user == null)
            {
                _avatar = new AvatarModel
                {
                    SummaryCharacters = "?",
                    ColourWebCode = defaultColor,
                    Type = Common.Avatars.AvatarType.StandardUser,
                };
                return;
            }

            // The cache is keyed by TenantManagementUserId, so repeated avatars for one user share
            // a single provider call.
            if (user.Id != Guid.Empty) 
                _avatar = await _avatarCache.GetUserAvatar(user);
            else // presume generic user
            {
                // For example, FirstName "Ana" and LastName "Lee" give "AL"; a null name adds
                // nothing.
                _avatar = new AvatarModel
                {
                    SummaryCharacters = $"{user.FirstName?.FirstOrDefault()}{user.LastName?.FirstOrDefault()}",
                    ColourWebCode = defaultColor,
                    Type = Common.Avatars.AvatarType.StandardUser,
                };
            }
        }
    }
}
