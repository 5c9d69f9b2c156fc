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
	/// Null when there is nothing to offer, as the contract says.
	/// </summary>
	public Task<List<StateModel>?> States(Guid? countryId, string? keywords)
	{
		var states = (data.Countries.FirstOrDefault(c => c.Id == countryId)?.States ?? new()).Where(s => ListQuery.Matches(s, keywords)).ToList();
		return Task.FromResult(states.Count == 0 ? null : states);
	}
}
