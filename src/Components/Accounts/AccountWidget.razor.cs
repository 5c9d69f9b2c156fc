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
    /// Virtual so a derived widget can change where sign-in goes; the path is relative to the app's
    /// base URI.
    /// </summary>
    public virtual Task OnClick_SignIn()
    {
        _navigationManager.NavigateTo("authentication/login");
        return Task.CompletedTask;
    }

    /// <summary>
    /// AuthorizeView picks between the full account card and a bare sign-in button by
    /// authentication state.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "account-widget");
        __builder.AddAttribute(1, "torrivo-account-widget");
        __builder.OpenComponent<AuthorizeView>(2);
        __builder.AddAttribute(3, "Authorized", (RenderFragment<AuthenticationState>)(context => __builder2 =>
        {
            __builder2.OpenComponent<AccountWidgetAuthorized>(4);
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(5, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => __builder2 =>
        {
            __builder2.OpenElement(6, "button");
            __builder2.AddAttribute(7, "class", "secondary");
            __builder2.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_SignIn));
            __builder2.AddAttribute(9, "torrivo-account-widget");
            __builder2.AddContent(10, "Sign in");
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}

/// <summary>
/// Shows the signed-in user's avatar as a popup trigger, with a card holding name, email, tenant
/// and sign-out.
/// </summary>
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

    private UserModel _user;
    private TenantModel _tenant;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "account-widget-authorized");
        __builder.AddAttribute(1, "torrivo-account-widget-authorized");
        __builder.OpenComponent<PopupControl>(2);
        __builder.AddAttribute(3, "Trigger", (RenderFragment<bool>)(context => __builder2 =>
        {
            __builder2.OpenComponent<Avatar>(4);
            // The user loads asynchronously, so the first render passes a null model and the
            // avatar shows its placeholder.
            __builder2.AddComponentParameter(5, "Model", _user?.Avatar);
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(6, "Content", (RenderFragment<PopupControl>)(context => __builder2 =>
        {
            __builder2.OpenElement(7, "account-card");
            __builder2.AddAttribute(8, "class", "popup-content");
            __builder2.AddAttribute(9, "torrivo-account-widget-authorized");

            // Until the user context arrives the card renders as an empty container.
            if (_user != null)
            {
                __builder2.OpenElement(10, "account-card-info");
                __builder2.AddAttribute(11, "torrivo-account-widget-authorized");

                __builder2.OpenElement(12, "h3");
                __builder2.AddAttribute(13, "class", "title");
                __builder2.AddAttribute(14, "torrivo-account-widget-authorized");
                __builder2.AddContent(15, _user.FirstName);
                __builder2.AddContent(16, " ");
                __builder2.AddContent(17, _user.LastName);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(18, "\r\n                        ");

                __builder2.OpenElement(19, "span");
                __builder2.AddAttribute(20, "class", "email");
                __builder2.AddAttribute(21, "torrivo-account-widget-authorized");
                __builder2.AddContent(22, _user.Email);
                __builder2.CloseElement();

                // The tenant link appears only when the user context carries a tenant.
                if (_tenant != null)
                {
                    __builder2.OpenElement(23, "a");
                    __builder2.AddAttribute(24, "class", "company");
                    __builder2.AddAttribute(25, "href", _webUrlHelper.GetAuthUrl("/tenant/selecttenant"));
                    __builder2.AddAttribute(26, "torrivo-account-widget-authorized");
                    __builder2.AddContent(27, _tenant.Name);
                    __builder2.CloseElement();
                }

                __builder2.CloseElement();
                __builder2.AddMarkupContent(28, "\r\n                    ");

                __builder2.OpenElement(29, "account-card-image");
                __builder2.AddAttribute(30, "torrivo-account-widget-authorized");
                __builder2.OpenComponent<Avatar>(31);
                __builder2.AddComponentParameter(32, "Model", _user.Avatar);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(33, "\r\n                    ");

                __builder2.OpenElement(34, "account-card-actions");
                __builder2.AddAttribute(35, "torrivo-account-widget-authorized");
                __builder2.OpenElement(36, "button");
                __builder2.AddAttribute(37, "class", "sign-out");
                __builder2.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_BeginSignOut));
                __builder2.AddAttribute(39, "torrivo-account-widget-authorized");
                __builder2.AddContent(40, "Sign out");
                __builder2.CloseElement();
                __builder2.CloseElement();
            }

            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    /// <summary>
    /// The null check skips reloading when the user is already set on this instance.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (_user == null)
        {
            var userContext = await _userContextModelProvider.GetUserContext();

            // Assumes GetUserContext returns a non-null context; only its User and Tenant may be
            // null.
            _user = userContext.User;
            _tenant = userContext.Tenant;

            // Requests a re-render so the avatar and card pick up the loaded user.
            StateHasChanged();
        }
    }

    private async Task OnClick_BeginSignOut()
    {
        await _torrivoSignoutManager.SignOut();
    }
};
