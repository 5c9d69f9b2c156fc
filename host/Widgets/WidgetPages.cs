/*
 * Configures the widget entity for the auto pages: what may be done with it, how its list page
 * behaves, which editors three of its properties use, and its routed list, insert and update
 * pages. Each page's route begins with "/widget/", matching WidgetConfig's Identifier. That shared
 * prefix is what ties the pages to the config.
 */
using Microsoft.AspNetCore.Components;
using Torrivo.Web.Shared.Config;
using Torrivo.Web.Shared.Models.Filtering;
using Torrivo.Web.UI.AutoPages.Config;
using Torrivo.Web.UI.Components.Addresses;
using Torrivo.Web.UI.AutoPages.DisplayPage;
using Torrivo.Web.UI.AutoPages.EditPage;
using Torrivo.Web.UI.AutoPages.ListPage;
using Torrivo.Web.UI.Components.Forms.Config;
using Torrivo.Web.UI.Components.Forms.EditorFor.ThemePalette;

namespace Torrivo.Web.UI.Host.Widgets;

/// <summary>
/// What the UI may do with widgets; its Identifier begins the routes of the pages below.
/// </summary>
public class WidgetConfig : IWebEntityConfig
{
	public string Identifier => "widget";
	public string IdentifierUI => "Widget";
	public bool CanList => true;
	public bool CanView => true;
	public bool CanInsert => true;
	public bool CanUpdate => true;
	public bool CanDelete => true;
	public bool IsSingleInstance => false;
}

public class WidgetAutoPageConfig : AutoPageConfig
{
	public override void Initialise()
	{
		ForListPage<WidgetListPage>().ShowFilter().ShowOrderSelect().ShowCardViewToggle(true).PageSize(5).PageSizeOptions(5, 10);
		ForDisplayPage<WidgetDisplayPage>();
	}
}

/// <summary>
/// The properties whose editors are chosen per property rather than by type.
/// </summary>
public class WidgetFormConfig : FormComponentConfig
{
	public override void Initialize()
	{
		// Each Property call names the property whose editor the following UseEditorFor sets.
		// Address gets the lookup component rather than an editor chosen by its type.
		For<Widget>().Property(w => w.Colour).UseEditorFor<EditorForColor>().Property(w => w.Icon).UseEditorFor<EditorForIcon>()
			.Property(w => w.Address).UseEditorFor<AddressLookup>();
	}
}

[Route("/widget/list")]
public class WidgetListPage : AutoEntityModelListPage<Widget, KeywordsFilterModel>
{
	protected override string AutoPageIdentifier => "widget";
}

[Route("/widget/insert")]
public class WidgetInsertPage : AutoEntityModelInsertPage<Widget>
{
	protected override string AutoPageIdentifier => "widget";
}

/// <summary>
/// The guid constraint means an id that is not a guid matches no route, so it never reaches this
/// page.
/// </summary>
[Route("/widget/update/{Id:guid}")]
public class WidgetUpdatePage : AutoEntityModelUpdatePage<Widget>
{
	protected override string AutoPageIdentifier => "widget";
}
