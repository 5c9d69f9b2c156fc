// Stand-in for the maker's Torrivo.Web.Shared assembly: avatar, user and tenant models.
using Torrivo.Common.Avatars;
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Models.Documents;
using Torrivo.Web.Shared.Models.Tenants;

namespace Torrivo.Web.Shared.Models.Avatars
{
	/// <summary>
	/// What an avatar shows: an image URL, else an icon class, else summary characters, on a
	/// background colour.
	/// </summary>
	public class AvatarModel
	{
		public AvatarType Type { get; set; }

		public string? ContentUrl { get; set; }

		public string? Icon { get; set; }

		public string? ColourWebCode { get; set; }

		public string? SummaryCharacters { get; set; }
	}

	/// <summary>
	/// An avatar as edited; an uploaded image is held as its document.
	/// </summary>
	public class AvatarEditRetrieveModel : AvatarModel
	{
		public DocumentSummaryModel? Document { get; set; }
	}

	/// <summary>
	/// The answer to an avatar look-up for one user.
	/// </summary>
	public class UserAvatarResultModel
	{
		public bool UserFound { get; set; }

		public AvatarModel? Avatar { get; set; }
	}
}

namespace Torrivo.Web.Shared.Models.Users
{
	/// <summary>
	/// The signed-in user as the account widget shows it.
	/// </summary>
	public class UserModel
	{
		public string FirstName { get; set; } = "";

		public string LastName { get; set; } = "";

		public string Email { get; set; } = "";

		public AvatarModel? Avatar { get; set; }
	}

	/// <summary>
	/// Enough about a user to draw their avatar.
	/// </summary>
	public class UserInfoModel
	{
		public Guid Id { get; set; }

		public Guid TenantManagementUserId { get; set; }

		public string? FirstName { get; set; }

		public string? LastName { get; set; }
	}

	/// <summary>
	/// The current user and the tenant they are working in; either may be missing.
	/// </summary>
	public class UserContextModel
	{
		public UserModel? User { get; set; }

		public TenantModel? Tenant { get; set; }
	}

	/// <summary>
	/// An entity model, so summaries show its Name.
	/// </summary>
	public class ApplicationRoleSummaryModel : IEntityModel
	{
		public Guid Id { get; set; }

		public string Name { get; set; } = "";
	}
}

namespace Torrivo.Web.Shared.Models.Tenants
{
	public class TenantModel
	{
		public string Name { get; set; } = "";
	}
}
