/*
 * Registers the form component services: the shared config singletons, then which component class
 * the container supplies for EditorFor<T>, DisplayFor<T> and SummaryFor<T> of particular types.
 * Each group starts with an open generic default and adds closed registrations for specific types.
 * For a closed type, the Microsoft container prefers a closed registration over the open generic
 * one, so the specific mappings win where present.
 */
using Blazored.FluentValidation;

using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.UI.Components.Forms.EditorFor;
using Torrivo.Web.UI.Components.Forms.EntitySelect;
using Torrivo.Web.UI.Components.Forms.SummaryFor;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using System.Collections.Generic;

namespace Torrivo.Web.UI.Components.Forms.Config;

public class ServiceRegistry : IServiceRegistry
{
	public void ConfigureContainer(IServiceCollection services, IConfiguration configuration)
	{
		// One global config, so what the FormComponentConfig setup actions write is what the
		// metadata creator reads.
		services.AddSingleton<FormComponentGlobalConfig>();
		services.AddSingleton<DefaultPropertyComponentMetadataCreator>();

		ConfigureEntitySelectComponents(services);

		ConfigureEditorForComponents(services);
		ConfigureDisplayForComponents(services);
		ConfigureSummaryForComponents(services);
	}

	private void ConfigureEntitySelectComponents(IServiceCollection services)
	{
		// Each type returned for IEntitySummaryModel gets two editor mappings, both with
		// KeywordsFilterModel as the second type argument.
		var iEntitySummaryDescendants = TypeHelper.Default.FindAllDescendants<IEntitySummaryModel>();
		var typeOfKeywordsFilterModel = typeof(KeywordsFilterModel);
		foreach (var type in iEntitySummaryDescendants)
		{
			// Example: for a model type Foo this is List<Foo>, so EditorFor<List<Foo>> resolves to
			// SelectForEntityModelList<Foo, KeywordsFilterModel>, while EditorFor<Foo> resolves to
			// SelectForEntityModel<Foo, KeywordsFilterModel>.
			var typeEmulatingList = typeof(List<>).MakeGenericType(type);

			services.AddTransient(typeof(EditorFor<>).MakeGenericType(type), typeof(SelectForEntityModel<,>).MakeGenericType(type, typeOfKeywordsFilterModel));
			services.AddTransient(typeof(EditorFor<>).MakeGenericType(typeEmulatingList), typeof(SelectForEntityModelList<,>).MakeGenericType(type, typeOfKeywordsFilterModel));
		}
	}

	/// <summary>
	/// The struct constraint is needed because DisplayForRange&lt;T&gt; requires it.
	/// </summary>
	private void ConfigureRangeComponents<T>(IServiceCollection services) where T : struct
	{
		// Transient registration gives every resolution of these component types a new instance.
		services.AddTransient<EditorFor<RangeModel<T>>, EditorForRange<T>>();
		services.AddTransient<DisplayFor<RangeModel<T>>, DisplayForRange<T>>();
	}

	private void ConfigureEditorForComponents(IServiceCollection services)
	{
		services.AddTransient(typeof(EditorFor<>), typeof(EditorForDefault<>));

		ConfigureRangeComponents<System.DateTime>(services);

		ConfigureRangeComponents<int>(services);
		ConfigureRangeComponents<long>(services);
		ConfigureRangeComponents<short>(services);
		ConfigureRangeComponents<decimal>(services);
		ConfigureRangeComponents<double>(services);
		ConfigureRangeComponents<float>(services);

		// Plain and nullable numeric editors are listed separately, because EditorFor<int> and
		// EditorFor<int?> are distinct closed types.
		services.AddTransient<EditorFor<int>, EditorForNumber<int>>();
		services.AddTransient<EditorFor<short>, EditorForNumber<short>>();
		services.AddTransient<EditorFor<long>, EditorForNumber<long>>();
		services.AddTransient<EditorFor<decimal>, EditorForNumber<decimal>>();
		services.AddTransient<EditorFor<double>, EditorForNumber<double>>();
		services.AddTransient<EditorFor<float>, EditorForNumber<float>>();


		services.AddTransient<EditorFor<int?>, EditorForNumber<int?>>();
		services.AddTransient<EditorFor<short?>, EditorForNumber<short?>>();
		services.AddTransient<EditorFor<long?>, EditorForNumber<long?>>();
		services.AddTransient<EditorFor<decimal?>, EditorForNumber<decimal?>>();
		services.AddTransient<EditorFor<double?>, EditorForNumber<double?>>();
		services.AddTransient<EditorFor<float?>, EditorForNumber<float?>>();

		// For each enum type E, EditorFor<E> maps to EditorForEnum<E> and EditorFor<List<E>> maps
		// to EditorForEnumList<E>.
		var enums = TypeHelper.Default.FindAllDescendants<System.Enum>();
		foreach (var enumType in enums)
		{ // this allows for choosing multiple enum values
			services.AddTransient(typeof(EditorFor<>).MakeGenericType(typeof(List<>).MakeGenericType(enumType)),
				typeof(EditorForEnumList<>).MakeGenericType(enumType));

			services.AddTransient(typeof(EditorFor<>).MakeGenericType(enumType),
				typeof(EditorForEnum<>).MakeGenericType(enumType));
		}


		services.AddAllAsTransient(typeof(EditorFor<>)); // this ensures that any custom type implementations are registered inside the component catalogue
	}
	private void ConfigureDisplayForComponents(IServiceCollection services)
	{
		services.AddTransient(typeof(DisplayFor<>), typeof(DisplayForDefault<>));
		services.AddAllAsTransient(typeof(DisplayFor<>)); // this ensures that any custom type implementations are registered inside the component catalogue
	}
	private void ConfigureSummaryForComponents(IServiceCollection services)
	{
		services.AddTransient(typeof(SummaryFor<>), typeof(SummaryForDefault<>));

		// Range summaries are mapped for DateTime, int, long, decimal, double and float.
		services.AddTransient<SummaryFor<RangeModel<System.DateTime>>, SummaryForRangeFilter<System.DateTime>>();
		services.AddTransient<SummaryFor<RangeModel<int>>, SummaryForRangeFilter<int>>();
		services.AddTransient<SummaryFor<RangeModel<long>>, SummaryForRangeFilter<long>>();
		services.AddTransient<SummaryFor<RangeModel<decimal>>, SummaryForRangeFilter<decimal>>();
		services.AddTransient<SummaryFor<RangeModel<double>>, SummaryForRangeFilter<double>>();
		services.AddTransient<SummaryFor<RangeModel<float>>, SummaryForRangeFilter<float>>();

		// Only the List<E> form of each enum gets an enum-specific summary mapping here.
		var enums = TypeHelper.Default.FindAllDescendants<System.Enum>();
		foreach (var enumType in enums)
		{ // this allows for choosing multiple enum values
			services.AddTransient(typeof(SummaryFor<>).MakeGenericType(typeof(List<>).MakeGenericType(enumType)),
				typeof(SummaryForEnumList<>).MakeGenericType(enumType));
		}
		services.AddAllAsTransient(typeof(SummaryFor<>)); // this ensures that any custom type implementations are registered inside the component catalogue
	}
}
