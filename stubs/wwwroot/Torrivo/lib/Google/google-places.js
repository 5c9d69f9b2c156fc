// Stand-in for the Google Places script that GooglePlacesService imports: answers in Google's shape
// from the host's address data, the "Places" of the "StandInServer" section of appsettings.json,
// with country and state names from its "Countries".

let data;

async function places() {
	data ??= fetch("appsettings.json").then(r => r.json()).then(s => s.StandInServer);
	const server = await data;
	return (server.Places ?? []).map(p => {
		const country = server.Countries.find(c => c.Code === p.Country);
		const state = country?.States.find(s => s.Code === p.State);
		const part = (long_name, short_name, type) => ({ long_name, short_name, types: [type] });
		return {
			place_id: p.Id,
			formatted_address: `${p.StreetNumber} ${p.Route}, ${p.Locality} ${p.State} ${p.PostCode}, ${country?.Name ?? p.Country}`,
			address_components: [
				part(p.StreetNumber, p.StreetNumber, "street_number"),
				part(p.Route, p.Route, "route"),
				part(p.Locality, p.Locality, "locality"),
				part(state?.Name ?? p.State, p.State, "administrative_area_level_1"),
				part(p.PostCode, p.PostCode, "postal_code"),
				part(country?.Name ?? p.Country, p.Country, "country"),
			],
		};
	});
}

// Predictions for the places whose address holds every word of the text.
export async function GetMatchingAddresses(text) {
	const words = (text ?? "").toLowerCase().split(/\s+/).filter(w => w);
	return (await places())
		.filter(p => words.every(w => p.formatted_address.toLowerCase().includes(w)))
		.map(p => ({ description: p.formatted_address, place_id: p.place_id }));
}

// The place's details; null for an unknown id.
export async function GetAddressDetails(id) {
	const place = (await places()).find(p => p.place_id === id);
	return place ? { address_components: place.address_components, formatted_address: place.formatted_address } : null;
}
