// Stand-in for the maker's Torrivo.Common.Avatars assembly: the kinds of avatar.
namespace Torrivo.Common.Avatars;

public enum AvatarType
{
	StandardUser,
	Icon,
	Image,
}
