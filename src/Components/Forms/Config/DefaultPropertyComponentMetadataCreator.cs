/*
 * Builds the PropertyComponentMetadata that forms use for one property, merging per-property
 * settings from FormComponentGlobalConfig with defaults taken from the property itself.
 * CreateMetadata calls ten protected getters, and each one does its own lookup in the global
 * config. A missing entry, or an entry whose field is null, falls through the ?. and ?? chain to
 * the default. Subclasses can override one getter to change one part of the result.
 */
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Components.Forms.SummaryFor;

using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms.Config;

public class DefaultPropertyComponentMetadataCreator
{
	/// <summary>
	/// Must be set before CreateMetadata runs, since each getter dereferences it.
	/// </summary>
	[Inject]
	public FormComponentGlobalConfig _globalConfig { get; init; }



	protected virtual string GetComponentLabel(PropertyInfo propInfo)
	{
		// Example: a configured Label of "Years" is returned as is; with no entry or a null Label,
		// the text comes from GetDisplayString on the property.
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.Label ?? propInfo.GetDisplayString();
	}

	protected virtual string GetComponentDescription(PropertyInfo propInfo)
	{
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.Description ?? propInfo.GetDescriptionString();
	}

	protected virtual bool? GetComponentReadOnly(PropertyInfo propInfo)
	{
		// There is no default here: null means not configured, since IsReadOnly only ever stores
		// true.
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.ReadOnly;
	}
	protected virtual bool? GetComponentDisabled(PropertyInfo propInfo)
	{
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.Disabled;
	}

	protected virtual Type GetSummaryForComponentType(PropertyInfo propInfo)
	{
		// Without a configured type, the default is the generic component closed over the property
		// type, e.g. SummaryFor<int> for an int property.
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.SummaryMetadata.ComponentType ?? typeof(SummaryFor<>).MakeGenericType(propInfo.PropertyType);
	}
	protected virtual Type GetDisplayForComponentType(PropertyInfo propInfo)
	{
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.DisplayMetadata.ComponentType ?? typeof(DisplayFor<>).MakeGenericType(propInfo.PropertyType);
	}
	protected virtual Type GetEditorForComponentType(PropertyInfo propInfo)
	{
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.EditorMetadata.ComponentType ?? typeof(EditorFor<>).MakeGenericType(propInfo.PropertyType);
	}

	protected virtual Dictionary<string, object> GetAdditionalEditorParameters(PropertyInfo propInfo)
	{
		// When an entry exists, the config's own dictionary instance is returned, not a copy;
		// otherwise a new empty one is returned.
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.EditorMetadata.ComponentParameters ?? new();
	}
	protected virtual Dictionary<string, object> GetAdditionalDisplayParameters(PropertyInfo propInfo)
	{
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.DisplayMetadata.ComponentParameters ?? new();
	}
	protected virtual Dictionary<string, object> GetAdditionalSummaryParameters(PropertyInfo propInfo)
	{
		return _globalConfig.GetConfiguredComponentMetadataForProperty(propInfo)?.SummaryMetadata.ComponentParameters ?? new();
	}

	/// <summary>
	/// ValidatorMetadata is not assigned here and keeps its empty default.
	/// </summary>
	public virtual PropertyComponentMetadata CreateMetadata(PropertyInfo propertyInfo)
	{
		return new PropertyComponentMetadata
		{
			EditorMetadata = new DynamicComponentMetadata() { ComponentType = GetEditorForComponentType(propertyInfo), ComponentParameters = GetAdditionalEditorParameters(propertyInfo) },
			DisplayMetadata = new DynamicComponentMetadata() { ComponentType = GetDisplayForComponentType(propertyInfo), ComponentParameters = GetAdditionalDisplayParameters(propertyInfo) },
			SummaryMetadata = new DynamicComponentMetadata() { ComponentType = GetSummaryForComponentType(propertyInfo), ComponentParameters = GetAdditionalSummaryParameters(propertyInfo) },

			Label = GetComponentLabel(propertyInfo),
			Description = GetComponentDescription(propertyInfo),
			ReadOnly = GetComponentReadOnly(propertyInfo),
			Disabled = GetComponentDisabled(propertyInfo),
		};
	}
}

public class PropertyComponentMetadata
{
	public string Label { get; set; }

	public string Description { get; set; }

	public bool? ReadOnly { get; set; }

	public bool? Disabled { get; set; }

	public DynamicComponentMetadata EditorMetadata { get; set; } = new();

	public DynamicComponentMetadata DisplayMetadata { get; set; } = new();

	public DynamicComponentMetadata SummaryMetadata { get; set; } = new();

	public DynamicComponentMetadata ValidatorMetadata { get; set; } = new();
}

public class DynamicComponentMetadata
{
	public Type ComponentType { get; set; }

	/// <summary>
	/// Keys are copied into a new dictionary, so adding or removing keys on the clone leaves this
	/// instance alone; the values themselves are shared.
	/// </summary>
	public DynamicComponentMetadata Clone()
	{
		return new DynamicComponentMetadata()
		{
			ComponentType = ComponentType,
			ComponentParameters = new(ComponentParameters),
		};
	}

	public Dictionary<string, object> ComponentParameters { get; set; } = new();
}
