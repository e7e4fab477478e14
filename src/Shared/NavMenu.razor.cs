/*
 * Builds the page header's navigation bar in code rather than in Razor markup, writing elements
 * and attributes straight into the RenderTreeBuilder. Static links and the brand area are emitted
 * as raw markup. Two AuthorizeView components decide the dynamic parts: an admin-only Settings
 * dropdown in the left column, and on the right either the signed-in user's name with a Logout
 * link or a Login button. Logout clears the stored "auth" item and then asks the authentication
 * state provider for the state again.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Blazored.LocalStorage;

namespace SyneRel.Client.Shared
{
    public class NavMenu : ComponentBase
    {
        [Inject]
        private IJSRuntime js { get; set; }
        [Inject]
        private ITokenValidationService _tokenValidationService { get; set; }
        [Inject]
        private ILoginService _loginService { get; set; }
        [Inject]
        private ILocalStorageService _localStorage { get; set; }
        [Inject]
        private AuthenticationStateProvider authStateProvider { get; set; }
        /// <summary>
        /// Supplied by an ancestor that cascades a TokenDto value.
        /// </summary>
        [CascadingParameter]
        public TokenDto token { get; set; }

        /// <summary>
        /// The "auth" item is removed before the state is requested, so that request runs after the
        /// stored token is gone.
        /// </summary>
        protected async Task Logout()
        {
            await _localStorage.RemoveItemAsync("auth");
            await authStateProvider.GetAuthenticationStateAsync();
        }

        /// <summary>
        /// Sequence numbers are fixed literals in source order because the renderer diffs by them;
        /// reusing or computing them would confuse updates. Every OpenElement needs a matching
        /// CloseElement. The three closes after each column end its ul, inner div and outer div,
        /// and the final three end the container div, nav and header.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.OpenElement(1, "nav");
            builder.AddAttribute(2, "class", "navbar navbar-expand-lg navbar-dark bg-black fixed-top shadow");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "container-fluid");

            // AddMarkupContent inserts the string as raw, unescaped HTML, and that block is
            // treated as one unit rather than diffed element by element.
            builder.AddMarkupContent(5, "<div class=\"col-md-4 order-md-2 d-flex justify-content-center\"><a class=\"navbar-brand me-2 mb-1 d-flex align-items-center\" href=\"#\"><img src=\"images/brand-logo-top-transfarent.png\" style=\"width:100%; max-width: 400px!important;\" alt=\"Brand Logo\" loading=\"lazy\"></a></div>");
            // The toggle button reaches the collapse element by id only through data attributes;
            // no C# handler is attached.
            builder.AddMarkupContent(6, "<button class=\"navbar-toggler\" type=\"button\" data-mdb-toggle=\"collapse\" data-mdb-target=\"#navbarTogglerDemo03\" aria-controls=\"navbarTogglerDemo03\" aria-expanded=\"false\" aria-label=\"Toggle navigation\"><i class=\"fas fa-bars\"></i></button>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-md-4 order-md-1");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "collapse navbar-collapse");
            builder.AddAttribute(11, "id", "navbarTogglerDemo03");
            builder.OpenElement(12, "ul");
            builder.AddAttribute(13, "class", "navbar-nav me-auto mb-2 mb-lg-0");
            // An empty list item with no link, emitted ahead of the real links.
            builder.AddMarkupContent(14, "<li class=\"nav-item\"></li>");
            builder.AddMarkupContent(15, "<li class=\"nav-item\"><a class=\"nav-link\" style=\"color: #fff !important;\" aria-current=\"page\" href=\"https://www.carcare-shop.example/\">Website</a></li>");
            builder.AddMarkupContent(16, "<li class=\"nav-item active\"><a class=\"nav-link\" style=\"color: #fff !important;\" aria-current=\"/\" href=\"/\">Services</a></li>");
            // With Roles set to "admin", this AuthorizeView renders RenderSettingsMenu only for
            // users in that role. It has no NotAuthorized content, so other users see nothing
            // here.
            builder.OpenComponent<AuthorizeView>(17);
            builder.AddAttribute(18, "Roles", "admin");
            // The method group is cast to RenderFragment<AuthenticationState> so that AddAttribute
            // receives the delegate type the Authorized parameter expects.
            builder.AddAttribute(19, "Authorized", (RenderFragment<AuthenticationState>)RenderSettingsMenu);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-md-4 order-md-3");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "collapse navbar-collapse justify-content-end");
            builder.AddAttribute(24, "id", "navbarTogglerDemo03");
            builder.OpenElement(25, "ul");
            builder.AddAttribute(26, "class", "navbar-nav");
            // Without Roles, this AuthorizeView only checks that the user is authenticated, then
            // picks RenderUserMenu or RenderLoginButton.
            builder.OpenComponent<AuthorizeView>(27);
            builder.AddAttribute(28, "Authorized", (RenderFragment<AuthenticationState>)RenderUserMenu);
            builder.AddAttribute(29, "NotAuthorized", (RenderFragment<AuthenticationState>)RenderLoginButton);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each fragment gets its own builder, so its sequence numbers restart at 0 without
        /// clashing with those in BuildRenderTree.
        /// </summary>
        private RenderFragment RenderSettingsMenu(AuthenticationState context) => settingsBuilder =>
        {
            settingsBuilder.OpenElement(0, "li");
            settingsBuilder.AddAttribute(1, "class", "nav-item dropdown");
            settingsBuilder.AddMarkupContent(2, "<a class=\"nav-link dropdown-toggle\" href=\"#\" id=\"navbarDropdown\" role=\"button\" data-mdb-toggle=\"dropdown\" aria-expanded=\"false\" style=\"color: #fff !important;\">Settings</a>");
            settingsBuilder.OpenElement(3, "ul");
            settingsBuilder.AddAttribute(4, "class", "dropdown-menu");
            settingsBuilder.AddAttribute(5, "aria-labelledby", "navbarDropdown");
            settingsBuilder.AddMarkupContent(6, "<li><a class=\"dropdown-item\" href=\"/admin/service-packages\" style=\"color: #262626!important;\">Service Setting</a></li>");
            // Opens the deposit modal through data attributes alone; no component code runs for
            // this item.
            settingsBuilder.AddMarkupContent(7, "<li><a class=\"dropdown-item\" href=\"#\" style=\"color: #262626!important;\" data-mdb-toggle=\"modal\" data-mdb-target=\"#modal-deposit-setting\">Deposit Setting</a></li>");
            settingsBuilder.AddMarkupContent(8, "<li><a class=\"dropdown-item\" href=\"/admin/customer-setting\" style=\"color: #262626!important;\">Customer Setting</a></li>");
            settingsBuilder.AddMarkupContent(9, "<li><a class=\"dropdown-item\" href=\"/admin/policies\" style=\"color: #262626!important;\">Policy Setting</a></li>");
            settingsBuilder.OpenElement(10, "li");
            settingsBuilder.OpenElement(11, "a");
            settingsBuilder.AddAttribute(12, "class", "dropdown-item");
            settingsBuilder.AddAttribute(13, "href", "#");
            settingsBuilder.AddAttribute(14, "style", "color: #262626!important;");
            settingsBuilder.AddAttribute(15, "data-mdb-toggle", "modal");
            settingsBuilder.AddAttribute(16, "data-mdb-target", "#modal-edit-email-body");
            // Besides opening the edit-email modal through its data attributes, the click calls
            // the global JavaScript function initRTEtoolbar, which must be defined on the page or
            // the call throws a JSException. Passing this as receiver makes the component
            // re-render after the handler finishes.
            settingsBuilder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await js.InvokeVoidAsync("initRTEtoolbar")));
            settingsBuilder.AddContent(18, "Email Message Setting");
            settingsBuilder.CloseElement();
            settingsBuilder.CloseElement();
            // Closes the a, the li, the inner ul and the outer dropdown li, in that order.
            settingsBuilder.CloseElement();
            settingsBuilder.CloseElement();
        };

        private RenderFragment RenderUserMenu(AuthenticationState context) => userBuilder =>
        {
            // Another empty list item ahead of the user's links, matching the one in the left
            // column.
            userBuilder.AddMarkupContent(0, "<li class=\"nav-item\"></li>");
            userBuilder.OpenElement(1, "li");
            userBuilder.AddAttribute(2, "class", "nav-item");
            userBuilder.OpenElement(3, "a");
            userBuilder.AddAttribute(4, "class", "nav-link");
            userBuilder.AddAttribute(5, "style", "color: #fff !important;");
            userBuilder.AddAttribute(6, "href", "/my-account");
            // Shows the identity's name inside the account link; a null Name renders no text,
            // leaving the link empty.
            userBuilder.AddContent(7, context.User.Identity.Name);
            userBuilder.CloseElement();
            userBuilder.CloseElement();
            userBuilder.OpenElement(8, "li");
            userBuilder.AddAttribute(9, "class", "nav-item");
            userBuilder.OpenElement(10, "a");
            userBuilder.AddAttribute(11, "class", "nav-link");
            userBuilder.AddAttribute(12, "style", "color: #fff !important; cursor: pointer;");
            // The callback awaits Logout, and with this as receiver the menu re-renders once
            // logout completes.
            userBuilder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Logout()));
            userBuilder.AddContent(14, "Logout");
            userBuilder.CloseElement();
            userBuilder.CloseElement();
        };

        private RenderFragment RenderLoginButton(AuthenticationState context) => loginBuilder =>
        {
            // Login only opens the #modal-login dialog through data attributes; no sign-in logic
            // runs in this component.
            loginBuilder.AddMarkupContent(0, "<li><button class=\"btn btn-gold\" data-mdb-toggle=\"modal\" data-mdb-target=\"#modal-login\">Login</button></li>");
        };
    }
}
