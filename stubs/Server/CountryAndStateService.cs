// Stand-in for the product's API server: countries and their states from its data, matched on
// name or code.
using Torrivo.Web.Shared.Models.Addresses;
using Torrivo.Web.Shared.Services;

namespace Torrivo.Server;

public class CountryAndStateService(ServerData data) : ICountryAndStateService
{
	public Task<List<CountryModel>> Countries(string? keywords)
	{
		return Task.FromResult(data.Countries.Where(c => ListQuery.Matches(c, keywords)).Select(ListQuery.Copy<CountryModel>).ToList());
	}

	/// <summary>
	/// An empty list, never null, when there is nothing to offer: every caller uses the list as it is.
	/// </summary>
	public Task<List<StateModel>?> States(Guid? countryId, string? keywords)
	{
		var states = data.Countries.FirstOrDefault(c => c.Id == countryId)?.States ?? new();
		return Task.FromResult<List<StateModel>?>(states.Where(s => ListQuery.Matches(s, keywords)).ToList());
	}
}
