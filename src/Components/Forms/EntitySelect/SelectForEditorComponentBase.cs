/*
 * Adds an EmptyText string parameter to the EditorFor<T> base component.
 */
using Microsoft.AspNetCore.Components;

namespace Torrivo.Web.UI.Components.Forms.EntitySelect;

public class SelectForEditorComponentBase<T> : Torrivo.Web.UI.Components.Forms.EditorFor.EditorFor<T>
{
    [Parameter]
    public string EmptyText { get; set; }
}
