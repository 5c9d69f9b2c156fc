// Stand-in for the maker's Torrivo.Utilities assembly: UI label and description of a property.
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Torrivo.Utilities;

public static class PropertyInfoExtensions
{
	/// <summary>
	/// [Display(Name)], else [DisplayName], else the property name as words.
	/// </summary>
	public static string GetDisplayString(this PropertyInfo property)
	{
		return property.GetCustomAttribute<DisplayAttribute>()?.GetName()
			?? property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName
			?? property.Name.FormatCodeTokenForUi();
	}

	/// <summary>
	/// [Display(Description)], else [Description], else empty.
	/// </summary>
	public static string GetDescriptionString(this PropertyInfo property)
	{
		return property.GetCustomAttribute<DisplayAttribute>()?.GetDescription()
			?? property.GetCustomAttribute<DescriptionAttribute>()?.Description
			?? "";
	}
}
