// Stand-in for the maker's Torrivo.Mapping assembly: maps one model to another by copying the
// properties the two share.
using System.Reflection;

namespace Torrivo.Mapping;

public class TorrivoMapper
{
	/// <summary>
	/// Creates a TDest with its parameterless constructor and copies into it every public
	/// property of the source that TDest has with the same name, a public setter and a type the
	/// value fits. Other properties keep their defaults; nothing is copied deeply.
	/// </summary>
	public Task<TDest> Map<TSource, TDest>(TSource source)
	{
		ArgumentNullException.ThrowIfNull(source);

		var destType = typeof(TDest);
		var dest = Activator.CreateInstance(destType)
			?? throw new InvalidOperationException($"Cannot create an instance of {destType}.");

		foreach (var sourceProperty in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length > 0)
			{
				continue;
			}

			var destProperty = destType.GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.Instance);
			if (destProperty?.GetSetMethod() == null || destProperty.GetIndexParameters().Length > 0)
			{
				continue;
			}

			var value = sourceProperty.GetValue(source);
			if (Fits(value, sourceProperty.PropertyType, destProperty.PropertyType))
			{
				destProperty.SetValue(dest, value);
			}
		}

		return Task.FromResult((TDest)dest);
	}

	/// <summary>
	/// A value fits when the destination type accepts the source type, or when it is the
	/// non-null value of a nullable source.
	/// </summary>
	private static bool Fits(object? value, Type sourceType, Type destType)
	{
		if (destType.IsAssignableFrom(sourceType))
		{
			return true;
		}

		var underlying = Nullable.GetUnderlyingType(sourceType);
		return value != null && underlying != null && destType.IsAssignableFrom(underlying);
	}
}
