/*
 * Renders the account control: signed-out users see a Sign in button that navigates to the login
 * route, and signed-in users get a popup whose trigger is their avatar. The popup content is a
 * card with name, email, an optional tenant link and a Sign out button. AccountWidget chooses
 * between the two states with AuthorizeView, and AccountWidgetAuthorized loads the user and tenant
 * on initialization from the user context provider. Until that load finishes the fields are null,
 * so the trigger avatar shows a placeholder and the card is empty.
 */
using Torrivo.Networking;
using Torrivo.Web.Shared.Models.Tenants;
using Torrivo.Web.Shared.Models.Users;
using Torrivo.Web.Shared.Services;
using Torrivo.Web.UI.Components.Avatars;
using Torrivo.Web.UI.Popup;
using Torrivo.Web.UI.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Torrivo.Web.UI.Components.Accounts;

[Authorize]
public class AccountWidget : ComponentBase
{
    [Inject]
    public required NavigationManager _navigationManager { private get; set; }

    /// <summary>
    /// Virtual, so a derived widget can change sign-in behaviour; the relative path resolves
    /// against the app's base URI.
    /// </summary>
    public virtual Task OnClick_SignIn()
    {
        _navigationManager.NavigateTo("authentication/login");
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals because the renderer diffs by them; they must stay
        // unique and unchanged within each builder.
        builder.OpenElement(0, "account-widget");
        builder.AddAttribute(1, "torrivo-account-widget");
        builder.OpenComponent<AuthorizeView>(2);
        // The AuthenticationState context is not used; authorization alone decides which fragment
        // renders.
        builder.AddAttribute(3, "Authorized", (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
        {
            authorizedBuilder.OpenComponent<AccountWidgetAuthorized>(4);
            authorizedBuilder.CloseComponent();
        }));
        builder.AddAttribute(5, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedBuilder =>
        {
            notAuthorizedBuilder.OpenElement(6, "button");
            notAuthorizedBuilder.AddAttribute(7, "class", "secondary");
            // Creating the callback with this component as receiver makes Blazor re-render the
            // widget after the handler completes.
            notAuthorizedBuilder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_SignIn));
            notAuthorizedBuilder.AddAttribute(9, "torrivo-account-widget");
            notAuthorizedBuilder.AddContent(10, "Sign in");
            notAuthorizedBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}

[Authorize]
public class AccountWidgetAuthorized : ComponentBase
{
    [Inject]
    private WebUrlHelper _webUrlHelper { get; set; }

    [Inject]
    private ITorrivoSignoutManager _torrivoSignoutManager { get; set; }

    [Inject]
    private IUserContextModelProvider _userContextModelProvider { get; set; }

    [Inject]
    private NavigationManager _navigationManager { get; set; }

    /// <summary>
    /// Null until OnInitializedAsync has loaded them; every render path checks or null-propagates
    /// both fields before use.
    /// </summary>
    private UserModel _user;
    private TenantModel _tenant;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "account-widget-authorized");
        builder.AddAttribute(1, "torrivo-account-widget-authorized");
        builder.OpenComponent<PopupControl>(2);
        // The bool context from PopupControl is not used; the trigger is always the avatar, built
        // with a null model before the user loads.
        builder.AddAttribute(3, "Trigger", (RenderFragment<bool>)(context => triggerBuilder =>
        {
            triggerBuilder.OpenComponent<Avatar>(4);
            triggerBuilder.AddComponentParameter(5, "Model", _user?.Avatar);
            triggerBuilder.CloseComponent();
        }));
        builder.AddAttribute(6, "Content", (RenderFragment<PopupControl>)(context => contentBuilder =>
        {
            contentBuilder.OpenElement(7, "account-card");
            contentBuilder.AddAttribute(8, "class", "popup-content");
            contentBuilder.AddAttribute(9, "torrivo-account-widget-authorized");

            // Before the user loads, only the empty account-card element is rendered.
            if (_user != null)
            {
                contentBuilder.OpenElement(10, "account-card-info");
                contentBuilder.AddAttribute(11, "torrivo-account-widget-authorized");

                contentBuilder.OpenElement(12, "h3");
                contentBuilder.AddAttribute(13, "class", "title");
                contentBuilder.AddAttribute(14, "torrivo-account-widget-authorized");
                contentBuilder.AddContent(15, _user.FirstName);
                contentBuilder.AddContent(16, " ");
                contentBuilder.AddContent(17, _user.LastName);
                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(18, "\r\n                        ");

                contentBuilder.OpenElement(19, "span");
                contentBuilder.AddAttribute(20, "class", "email");
                contentBuilder.AddAttribute(21, "torrivo-account-widget-authorized");
                contentBuilder.AddContent(22, _user.Email);
                contentBuilder.CloseElement();

                // The tenant link appears only when the user context has a tenant, and points to
                // the tenant selection page built by the URL helper.
                if (_tenant != null)
                {
                    contentBuilder.OpenElement(23, "a");
                    contentBuilder.AddAttribute(24, "class", "company");
                    contentBuilder.AddAttribute(25, "href", _webUrlHelper.GetAuthUrl("/tenant/selecttenant"));
                    contentBuilder.AddAttribute(26, "torrivo-account-widget-authorized");
                    contentBuilder.AddContent(27, _tenant.Name);
                    contentBuilder.CloseElement();
                }

                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(28, "\r\n                    ");

                contentBuilder.OpenElement(29, "account-card-image");
                contentBuilder.AddAttribute(30, "torrivo-account-widget-authorized");
                contentBuilder.OpenComponent<Avatar>(31);
                contentBuilder.AddComponentParameter(32, "Model", _user.Avatar);
                contentBuilder.CloseComponent();
                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(33, "\r\n                    ");

                contentBuilder.OpenElement(34, "account-card-actions");
                contentBuilder.AddAttribute(35, "torrivo-account-widget-authorized");
                contentBuilder.OpenElement(36, "button");
                contentBuilder.AddAttribute(37, "class", "sign-out");
                contentBuilder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_BeginSignOut));
                contentBuilder.AddAttribute(39, "torrivo-account-widget-authorized");
                contentBuilder.AddContent(40, "Sign out");
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();
            }

            contentBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        if (_user == null)
        {
            // The returned context is dereferenced directly, so the provider must return a
            // non-null context.
            var userContext = await _userContextModelProvider.GetUserContext();

            _user = userContext.User;
            _tenant = userContext.Tenant;

            // Requests a render so that the avatar and card switch from the empty state to the
            // loaded user and tenant.
            StateHasChanged();
        }
    }

    /// <summary>
    /// Delegates entirely to the sign-out manager; this component does no navigation itself.
    /// </summary>
    private async Task OnClick_BeginSignOut()
    {
        await _torrivoSignoutManager.SignOut();
    }
};
