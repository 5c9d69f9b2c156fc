// Stand-in for Blazored.FluentValidation's FluentValidationValidator: runs the FluentValidation
// validator of the cascaded EditContext's model and puts its messages in a ValidationMessageStore.
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.FluentValidation;

public class FluentValidationValidator : ComponentBase
{
	[CascadingParameter]
	private EditContext EditContext { get; set; } = default!;

	[Inject]
	private IServiceProvider ServiceProvider { get; set; } = default!;

	private ValidationMessageStore _messages = default!;
	private IValidator? _validator;

	protected override void OnInitialized()
	{
		_messages = new ValidationMessageStore(EditContext);
		_validator = FindValidator(EditContext.Model.GetType());
		EditContext.OnValidationRequested += (_, _) => ValidateModel();
		EditContext.OnFieldChanged += (_, e) => ValidateField(e.FieldIdentifier);
	}

	private void ValidateModel()
	{
		_messages.Clear();
		foreach (var (field, message) in Validate())
			_messages.Add(field, message);
		EditContext.NotifyValidationStateChanged();
	}

	private void ValidateField(FieldIdentifier changedField)
	{
		_messages.Clear(changedField);
		foreach (var (field, message) in Validate())
			if (field.Equals(changedField))
				_messages.Add(field, message);
		EditContext.NotifyValidationStateChanged();
	}

	/// <summary>
	/// Runs the validator on the whole model; without a validator there are no messages.
	/// </summary>
	private IEnumerable<(FieldIdentifier Field, string Message)> Validate()
	{
		if (_validator == null)
			return [];
		var result = _validator.Validate(new ValidationContext<object>(EditContext.Model));
		return result.Errors.Select(e => (ToFieldIdentifier(EditContext.Model, e.PropertyName), e.ErrorMessage)).ToList();
	}

	/// <summary>
	/// IValidator&lt;TModel&gt; from DI, else the first concrete AbstractValidator&lt;TModel&gt; in
	/// the loaded assemblies (the types of each that can be loaded), created through DI.
	/// </summary>
	private IValidator? FindValidator(Type modelType)
	{
		if (ServiceProvider.GetService(typeof(IValidator<>).MakeGenericType(modelType)) is IValidator fromServices)
			return fromServices;

		var abstractValidator = typeof(AbstractValidator<>).MakeGenericType(modelType);
		var validatorType = AppDomain.CurrentDomain.GetAssemblies()
			.SelectMany(LoadableTypes)
			.FirstOrDefault(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && abstractValidator.IsAssignableFrom(t));
		return validatorType == null
			? null
			: (IValidator)ActivatorUtilities.CreateInstance(ServiceProvider, validatorType);
	}

	private static IEnumerable<Type> LoadableTypes(Assembly assembly)
	{
		try
		{
			return assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException e)
		{
			return e.Types.OfType<Type>();
		}
	}

	/// <summary>
	/// Turns a FluentValidation property path such as "Address.Lines[1].Text" into the field of
	/// the object that owns the last member, so ValidationMessage for that field finds it.
	/// </summary>
	private static FieldIdentifier ToFieldIdentifier(object model, string propertyPath)
	{
		var owner = model;
		var segments = propertyPath.Split('.');
		for (var i = 0; i < segments.Length - 1; i++)
		{
			owner = Step(owner, segments[i]);
			if (owner == null)
				return new FieldIdentifier(model, propertyPath);
		}
		var last = segments[^1];
		var indexed = Regex.Match(last, @"^(\w*)((?:\[\d+\])+)$");
		if (indexed.Success)
		{
			// A rule on a collection item ("Tags[2]") has no member on the item, so the field is
			// the collection member on the owner.
			return new FieldIdentifier(owner, indexed.Groups[1].Value);
		}
		return new FieldIdentifier(owner, last);
	}

	/// <summary>
	/// Reads one path segment, a member name optionally followed by list indexes.
	/// </summary>
	private static object? Step(object owner, string segment)
	{
		var match = Regex.Match(segment, @"^(\w*)((?:\[\d+\])*)$");
		object? current = owner;
		if (match.Groups[1].Value.Length > 0)
			current = owner.GetType().GetProperty(match.Groups[1].Value, BindingFlags.Public | BindingFlags.Instance)?.GetValue(owner);
		foreach (Match index in Regex.Matches(match.Groups[2].Value, @"\d+"))
			current = current is IList list ? list[int.Parse(index.Value)] : null;
		return current;
	}
}
