using Microsoft.Extensions.DependencyInjection;
using Torrivo.DependencyInjection;
using Torrivo.Utilities;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using Torrivo.Web.UI.AutoPages.ActionProviders.Helpers;
using Torrivo.Web.UI.AutoPages.DisplayPage;
using Torrivo.Web.UI.AutoPages.EditPage;
using Torrivo.Web.UI.AutoPages.ListPage;

namespace Torrivo.Web.UI.AutoPages.ActionProviders;

/// <summary>
/// Hands on the actions of the Auto*ActionHelper for the context, when a routed auto page of a
/// registered entity config shows the context's model; otherwise no actions, as ActionProvider.
/// </summary>
public class AutoPageActionProvider<TActionContext> : ActionProvider<TActionContext>
	where TActionContext : IActionContext
{
	/// <summary>
	/// The auto page that shows each context's model, and the helpers for it, the first whose
	/// type arguments are all found being used.
	/// </summary>
	private static readonly Dictionary<Type, (Type Page, Type[] Helpers)> AutoPages = new()
	{
		[typeof(ListActionContext<>)] = (typeof(AutoEntityModelListPage<,>), [typeof(AutoListActionHelper<,,>)]),
		[typeof(ListItemModelActionContext<>)] = (typeof(AutoEntityModelListPage<,>), [typeof(AutoListItemActionHelper<,,,>), typeof(AutoListItemActionHelper<,,>)]),
		[typeof(DisplayModelActionContext<>)] = (typeof(AutoEntityModelDisplayPage<>), [typeof(AutoDisplayActionHelper<,,>)]),
		[typeof(InsertModelActionContext<>)] = (typeof(AutoEntityModelInsertPage<>), [typeof(AutoInsertActionHelper<,,>)]),
		[typeof(UpdateModelActionContext<>)] = (typeof(AutoEntityModelUpdatePage<>), [typeof(AutoUpdateActionHelper<,,>)]),
	};

	/// <summary>
	/// Found once per context type, since finding it scans the assemblies.
	/// </summary>
	private static Lazy<Type?>? _helperType;

	private object? _helper;

	[Inject]
	public required IServiceProvider Services { protected get; init; }

	public override Task<List<UIAction<TActionContext>>> GetActions(TActionContext context)
	{
		_helperType ??= new Lazy<Type?>(FindHelperType);
		if (_helperType.Value is not { } helperType)
		{
			return base.GetActions(context);
		}
		// The helper is kept, so its cached actions (the keys of the buttons) last across refreshes.
		var helper = _helper ??= Services.GetRequiredService(helperType);
		return Task.FromResult((List<UIAction<TActionContext>>)helperType.GetMethod(nameof(BaseAutoActionHelper<,>.GetActions))!.Invoke(helper, null)!);
	}

	private Type? FindHelperType()
	{
		var contextType = typeof(TActionContext);
		if (!contextType.IsGenericType || !AutoPages.TryGetValue(contextType.GetGenericTypeDefinition(), out var auto))
		{
			return null;
		}
		var model = contextType.GetGenericArguments()[0];
		var (config, page) = AutoPageTypes.Pages(Services, auto.Page).FirstOrDefault(p => AutoPageTypes.ModelOf(p.Page, auto.Page) == model);
		if (config == null)
		{
			return null;
		}
		var updateModel = UpdateModel(config);
		foreach (var helper in auto.Helpers)
		{
			// The helpers name their type parameters after what they take.
			var arguments = helper.GetGenericArguments().Select(parameter => parameter.Name switch
			{
				"TWebEntityConfig" => config.GetType(),
				"TUpdateModel" => updateModel,
				_ when parameter.Name.EndsWith("Page") => page,
				_ => model
			}).ToArray();
			if (arguments.All(argument => argument != null))
			{
				return helper.MakeGenericType(arguments!);
			}
		}
		return null;
	}

	/// <summary>
	/// The update model that the insert or update service of the entity's edit model takes.
	/// </summary>
	private Type? UpdateModel(IWebEntityConfig config)
	{
		var editModels = new[] { typeof(AutoEntityModelInsertPage<>), typeof(AutoEntityModelUpdatePage<>) }
			.SelectMany(autoPage => AutoPageTypes.Pages(Services, autoPage)
				.Where(p => p.Config == config)
				.Select(p => AutoPageTypes.ModelOf(p.Page, autoPage)!));
		return (from edit in editModels
				from update in TypeHelper.Default.FindAllDescendants<IEntityUpdateModel>()
				where Services.GetService(typeof(IInsertModelService<,>).MakeGenericType(update, edit)) != null
					|| Services.GetService(typeof(IUpdateModelService<,>).MakeGenericType(update, edit)) != null
				select update).FirstOrDefault();
	}
}
