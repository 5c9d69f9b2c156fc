/*
 * Provides the fluent API that setup actions use to write per-property form settings into the
 * shared FormComponentGlobalConfig. A subclass implements Initialize and chains
 * For<TOwner>().Property(x => x.Prop) with calls such as LabelIs or UseEditorFor. Resolving a
 * property fetches or creates its entry in the global config, and every fluent call changes that
 * entry in place. DefaultPropertyComponentMetadataCreator later reads that same entry.
 */
using Torrivo.Config;
using Torrivo.DependencyInjection;
using Torrivo.Utilities;

using System.Linq.Expressions;
using System.Reflection;

namespace Torrivo.Web.UI.Components.Forms.Config;

public abstract class FormComponentConfig : ISetupAction
{
	/// <summary>
	/// The getter is private, so subclasses reach the global config only through For.
	/// </summary>
	[Inject]
	public required FormComponentGlobalConfig _globalConfig { private get; init; }

	public FormComponentOwningTypeConfig<TOwner> For<TOwner>()
	{
		return new FormComponentOwningTypeConfig<TOwner>(_globalConfig);
	}

	public abstract void Initialize();
}

public class FormComponentOwningTypeConfig<TOwner>
{

	protected readonly FormComponentGlobalConfig _globalConfig;

	public FormComponentOwningTypeConfig(FormComponentGlobalConfig globalConfig)
	{
		_globalConfig = globalConfig;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> Property<TProperty>(Expression<Func<TOwner, TProperty>> propertyAccessor)
	{
		var propertyName = ExpressionHelpers.Default.GetPropertyName(propertyAccessor);
		// GetProperty with only a name searches public properties, so a name that is not public on
		// TOwner ends in this exception.
		var prop = typeof(TOwner).GetProperty(propertyName) ?? throw new Exception($"Could not find property {propertyName} on {typeof(TOwner)}");
		return new FormComponentPropertyConfig<TOwner, TProperty>(_globalConfig, prop);
	}
}

/// <summary>
/// Inherits Property, so a chain can move on to another property of the same owner, e.g.
/// .Property(x =&gt; x.A).LabelIs("A").Property(x =&gt; x.B).
/// </summary>
public class FormComponentPropertyConfig<TOwner, TProperty> : FormComponentOwningTypeConfig<TOwner>
{

	private readonly PropertyInfo _property;
	private PropertyComponentMetadata _propertyComponentMetadata;

	public FormComponentPropertyConfig(FormComponentGlobalConfig globalConfig, PropertyInfo property) : base(globalConfig)
	{
		_property = property;
		// Merely resolving a property creates an entry; its null fields still let the default
		// creator fall back, so an untouched entry changes no label, description or component
		// type.
		_propertyComponentMetadata = _globalConfig.GetOrAddConfiguredComponentMetadataForProperty(_property);
	}

	/// <summary>
	/// The constraint ties the component to TProperty at compile time, so a component built for
	/// another value type cannot be chosen for this property.
	/// </summary>
	public FormComponentPropertyConfig<TOwner, TProperty> UseSummaryFor<TSummaryFor>() where TSummaryFor : UI.Components.Forms.SummaryFor.SummaryFor<TProperty>
	{
		_propertyComponentMetadata.SummaryMetadata.ComponentType = typeof(TSummaryFor);
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> UseEditorFor<TEditorFor>() where TEditorFor : UI.Components.Forms.EditorFor.EditorFor<TProperty>
	{
		_propertyComponentMetadata.EditorMetadata.ComponentType = typeof(TEditorFor);
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> UseDisplayFor<TDisplayFor>() where TDisplayFor : UI.Components.Forms.DisplayFor.DisplayFor<TProperty>
	{
		_propertyComponentMetadata.DisplayMetadata.ComponentType = typeof(TDisplayFor);
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> LabelIs(string label)
	{
		_propertyComponentMetadata.Label = label;
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> DescriptionIs(string description)
	{
		_propertyComponentMetadata.Description = description;
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> IsReadOnly()
	{
		_propertyComponentMetadata.ReadOnly = true;
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> IsDisabled()
	{
		_propertyComponentMetadata.Disabled = true;
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> HasAdditionalEditorArguments(Dictionary<string, object> additionalEditorParameters)
	{
		// Dictionary.Add throws on a key already present, including one added by an earlier call
		// for the same property; entries copied before the duplicate stay added.
		foreach (var kvp in additionalEditorParameters)
		{
			_propertyComponentMetadata.EditorMetadata.ComponentParameters.Add(kvp.Key, kvp.Value);
		}
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> HasAdditionalDisplayArguments(Dictionary<string, object> additionalDisplayParameters)
	{
		foreach (var kvp in additionalDisplayParameters)
		{
			_propertyComponentMetadata.DisplayMetadata.ComponentParameters.Add(kvp.Key, kvp.Value);
		}
		return this;
	}

	public FormComponentPropertyConfig<TOwner, TProperty> HasAdditionalSummaryArguments(Dictionary<string, object> additionalSummaryParameters)
	{
		foreach (var kvp in additionalSummaryParameters)
		{
			_propertyComponentMetadata.SummaryMetadata.ComponentParameters.Add(kvp.Key, kvp.Value);
		}
		return this;
	}
}
