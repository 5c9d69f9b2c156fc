// Stand-in for the maker's Torrivo.Utilities assembly: enum values and their UI texts, callable
// with an unconstrained type parameter.
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Torrivo.Utilities;

public static class EnumExtensions
{
	/// <summary>
	/// The values of T, or of its underlying enum when T is a nullable enum.
	/// </summary>
	public static List<T> GetValues<T>()
	{
		var enumType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		return Enum.GetValues(enumType).Cast<T>().ToList();
	}

	public static bool IsNullableEnum(Type type) => Nullable.GetUnderlyingType(type)?.IsEnum == true;

	public static bool IsEnumOrNullableEnum(this Type type) => type.IsEnum || IsNullableEnum(type);

	/// <summary>
	/// [Display(Description)] or [Description] of the enum member, else empty.
	/// </summary>
	public static string GetDescription<T>(this T value)
	{
		var member = Member(value);
		return member?.GetCustomAttribute<DisplayAttribute>()?.GetDescription()
			?? member?.GetCustomAttribute<DescriptionAttribute>()?.Description
			?? "";
	}

	/// <summary>
	/// [Display(Name)] of the enum member, else its name as words.
	/// </summary>
	public static string GetDisplayName<T>(this T value)
	{
		return Member(value)?.GetCustomAttribute<DisplayAttribute>()?.GetName()
			?? value?.ToString()?.FormatCodeTokenForUi()
			?? "";
	}

	private static FieldInfo? Member<T>(T value)
	{
		var name = value?.ToString();
		return name == null ? null : value!.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
	}
}
