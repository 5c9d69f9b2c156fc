/*
 * Turns a routed Id into an entity display page. The outer page passes the Id and its
 * AutoPageIdentifier to DisplayPage. DisplayPage puts its content inside CascadingDisplayState,
 * which supplies a DisplayDataSource. While the data source's model is null, the page shows the
 * title and a spinner. Once the model is present, it adds the actions and the DisplayFor content.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.UI.Components;
using Torrivo.Web.UI.Components.Forms.DisplayFor;
using Torrivo.Web.UI.Services.DataSource;
using Torrivo.Utilities;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Torrivo.Web.UI.AutoPages.DisplayPage
{
	[Authorize]
	public class AutoEntityModelDisplayPage<TDisplayModel> : BaseAutoPage
		where TDisplayModel : IEntityDisplayModel
	{
		[Parameter]
		public Guid Id { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DisplayPage<TDisplayModel>>(0);
			builder.AddComponentParameter(1, "Id", Id);
			builder.AddComponentParameter(2, "Identifier", AutoPageIdentifier);
			// Keying by Id discards the inner page and builds a new one when the route moves to
			// another entity, instead of reusing components that hold the previous entity's state.
			builder.SetKey(Id);
			builder.CloseComponent();
		}
	}
	
	[Authorize]
	public class DisplayPage<TDisplayModel> : ComponentBase
		where TDisplayModel : IEntityDisplayModel
	{
		[Parameter]
		public Guid Id { get; set; }
		[Parameter]
		public string? Identifier { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<CascadingDisplayState<TDisplayModel>>(0);
			builder.AddComponentParameter(1, "ModelId", Id);
			// The child content takes the data source as its argument, so every part of the page
			// below reads ModelToDisplay from it.
			builder.AddAttribute(2, "ChildContent", (RenderFragment<DisplayDataSource<TDisplayModel>>)(dataSource => pageBuilder =>
			{
				pageBuilder.OpenElement(3, "torrivo-page");
				pageBuilder.AddAttribute(4, "class", "br-display");
				pageBuilder.AddAttribute(5, "identifier", Identifier.cssformat());
				pageBuilder.OpenElement(6, "header");
				pageBuilder.OpenComponent<DisplayPageTitle<TDisplayModel>>(7);
				pageBuilder.AddComponentParameter(8, "Model", dataSource.ModelToDisplay);
				pageBuilder.CloseComponent();
				// Actions are added only once the model has loaded. DisplayActions builds its
				// context from Model and fetches actions on initialisation, so this wait means the
				// provider sees a real model.
				if (dataSource.ModelToDisplay is not null)
				{
					pageBuilder.OpenComponent<DisplayActions<TDisplayModel>>(9);
					pageBuilder.AddComponentParameter(10, "Model", dataSource.ModelToDisplay);
					pageBuilder.CloseComponent();
				}
				pageBuilder.CloseElement();
				pageBuilder.AddMarkupContent(11, "\r\n\t\t");
				pageBuilder.OpenElement(12, "content");
				// A null model means the entity is still loading, so a spinner takes the place of
				// the content.
				if (dataSource.ModelToDisplay is null)
				{
					pageBuilder.OpenComponent<LoadingSpinner>(13);
					pageBuilder.CloseComponent();
				}
				else
				{
					pageBuilder.OpenComponent<DisplayFor<TDisplayModel>>(14);
					pageBuilder.AddComponentParameter(15, "Value", dataSource.ModelToDisplay);
					pageBuilder.CloseComponent();
				}
				pageBuilder.CloseElement();
				pageBuilder.CloseElement();
			}));
			builder.CloseComponent();
		}
	}
}
