// Stand-in for the maker's Torrivo.Networking assembly: typed HTTP clients. Each wraps the
// HttpClient it is given, so a host can register it with AddHttpClient<T>() and set its base
// address there.
namespace Torrivo.Networking.HttpClients;

/// <summary>
/// Client for the Torrivo web API.
/// </summary>
public class ApiHttpClient
{
	public ApiHttpClient(HttpClient client)
	{
		Client = client;
	}

	public HttpClient Client { get; }
}

/// <summary>
/// Client for the host that serves the UI and its static files.
/// </summary>
public class UIHostHttpClient
{
	public UIHostHttpClient(HttpClient client)
	{
		Client = client;
	}

	public HttpClient Client { get; }
}
