// Stand-in for the maker's Torrivo.Web.Shared assembly: address, country and state models.
namespace Torrivo.Web.Shared.Models.Addresses;

public class AddressModel
{
	public string Address1 { get; set; } = "";

	public string Address2 { get; set; } = "";

	public string Suburb { get; set; } = "";

	public string PostCode { get; set; } = "";

	/// <summary>
	/// The state as free text, kept when no StateModel matched.
	/// </summary>
	public string? StateName { get; set; }

	public StateModel? State { get; set; }

	public CountryModel? Country { get; set; }
}

public class CountryModel : IEntitySummaryModel
{
	public Guid Id { get; set; }

	public string Code { get; set; } = "";

	public string Name { get; set; } = "";
}

public class StateModel : IEntitySummaryModel
{
	public Guid Id { get; set; }

	public string Code { get; set; } = "";

	public string Name { get; set; } = "";
}
