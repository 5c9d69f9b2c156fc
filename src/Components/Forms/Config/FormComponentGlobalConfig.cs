using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms.Config;

/// <summary>
/// Holds the settings written by the fluent config, keyed by full type name and property name.
/// </summary>
public class FormComponentGlobalConfig
{
	public struct ConfiguredPropertyKey
	{
		public string Type;
		public string Property;

		public ConfiguredPropertyKey(PropertyInfo pInfo)
		{
			Property = pInfo.Name;
			// ReflectedType is the type the property was looked up on, so a property inherited
			// from a base type is keyed under the derived type's name.
			var type = pInfo.ReflectedType ?? pInfo.DeclaringType ?? throw new Exception("ConfiguredPropertyKey requires PropertyInfo to have defined ReflectedType or DeclaringType");
			// The full name keeps same-named types in different namespaces apart.
			Type = type.FullName ?? type.Name;
		}
	}

	private ConcurrentDictionary<ConfiguredPropertyKey, PropertyComponentMetadata> configuredPropertyComponentMetadata = new();

	public PropertyComponentMetadata GetOrAddConfiguredComponentMetadataForProperty(PropertyInfo property)
	{
		// The new metadata instance is built on every call even when an entry exists; only the
		// stored one is returned.
		return configuredPropertyComponentMetadata.GetOrAdd(new ConfiguredPropertyKey(property), new PropertyComponentMetadata());
	}

	public PropertyComponentMetadata GetConfiguredComponentMetadataForProperty(PropertyInfo property)
	{
		if (configuredPropertyComponentMetadata.TryGetValue(new ConfiguredPropertyKey(property), out var metadata))
		{
			return metadata;
		}
		// Null means the property was never configured, and callers fall back to attribute-based
		// defaults.
		return null;
	}

	public int ConfiguredProperties()
	{
		return configuredPropertyComponentMetadata.Count();
	}
}
