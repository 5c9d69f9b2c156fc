// Stand-in for the maker's Torrivo.Web.Shared assembly: service contracts the UI calls, and the
// branding provider.
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Models.Avatars;
using Torrivo.Web.Shared.Models.Ordering;
using Torrivo.Web.Shared.Models.Users;

namespace Torrivo.Web.Shared.Services
{
	public interface ISeedService
	{
		/// <summary>
		/// Runs the seeder with this name.
		/// </summary>
		Task Seed(string name);
	}

	public interface ICountryAndStateService
	{
		/// <summary>
		/// Countries matching the keywords; all countries when keywords is null or empty.
		/// </summary>
		Task<List<CountryModel>> Countries(string? keywords);

		/// <summary>
		/// States of the country that match the keywords; null when there are none to offer.
		/// </summary>
		Task<List<StateModel>?> States(Guid? countryId, string? keywords);
	}

	public interface IUserContextModelProvider
	{
		/// <summary>
		/// The current user and tenant.
		/// </summary>
		Task<UserContextModel> GetUserContext();
	}

	public interface IUserAvatarProvider
	{
		Task<UserAvatarResultModel> GetUserAvatar(Guid tenantManagementUserId);
	}

	/// <summary>
	/// The orderings a list of TListModel offers.
	/// </summary>
	public interface IListItemOrderOptionsProvider<TListModel>
	{
		List<OrderInfoFieldModel> OrderFieldOptions();
	}
}

namespace Torrivo.Web.Shared.Monitoring.Branding
{
	public interface ILogoProvider
	{
		/// <summary>
		/// The logo's image source; null when there is none.
		/// </summary>
		Task<string?> GetLogoSrc();
	}
}
