// Stand-in for Blazored.Modal's value types: the parameters, options and result of a modal.
namespace Blazored.Modal;

/// <summary>
/// Named values handed to the modal's component as its parameters.
/// </summary>
public class ModalParameters
{
	internal Dictionary<string, object> Values { get; } = new();

	public void Add(string parameterName, object value) => Values[parameterName] = value;
}

public class ModalOptions
{
	/// <summary>
	/// Css class of the modal box; "blazored-modal" when null.
	/// </summary>
	public string? Class { get; set; }
}

public class ModalResult
{
	public bool Cancelled { get; init; }
}
