/*
 * Checks sign-in state, the navigation menu, the login modal and two admin settings modals against
 * scripted storage and HTTP answers. The SignIn helper is given a role and an expiry, and the
 * authentication state provider is then asked who is signed in. Modal tests fill fields, submit,
 * and wait for either rendered text or a matching recorded request body.
 */
using System.Net;
using System.Security.Claims;
using Blazored.Toast;
using Bunit;
using Radzen.Blazor;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using SyneRel.Client.Shared;
using SyneRel.Model.Dtos;
using Xunit;

namespace SyneRel.Client.Tests
{
    public class SignInTests : ClientTestContext
    {
        private Task<AuthenticationState> State() => Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();

        [Fact]
        public async Task A_valid_admin_token_signs_in_an_admin()
        {
            SignIn("admin", DateTime.UtcNow.AddHours(1));

            var user = (await State()).User;

            Assert.Equal("Site Admin", user.Identity!.Name);
            Assert.True(user.IsInRole("admin"));
        }

        [Fact]
        public async Task An_expired_token_or_none_is_a_visitor()
        {
            // With no SignIn yet, this covers the no-token case; the next check uses an expiry one
            // minute in the past.
            Assert.False((await State()).User.Identity!.IsAuthenticated);
            SignIn("admin", DateTime.UtcNow.AddMinutes(-1));
            Assert.False((await State()).User.Identity!.IsAuthenticated);
        }

        [Fact]
        public async Task The_menu_shows_login_to_a_visitor_settings_once_an_admin_signs_in_and_login_again_after_logout()
        {
            var menu = Render<NavMenu>();
            Assert.Contains("Login", menu.Markup);
            Assert.DoesNotContain("Settings", menu.Markup);

            SignIn("admin", DateTime.UtcNow.AddHours(1));
            // Querying the state on the renderer's dispatcher after signing in gives the menu a
            // chance to re-render for the new user before the wait below.
            await menu.InvokeAsync(State);

            menu.WaitForAssertion(() => Assert.Contains("Settings", menu.Markup));
            Assert.Contains("Site Admin", menu.Markup);

            // Logout removes "auth", so the storage answers nothing from then on.
            JSInterop.Setup<string>("localStorage.getItem", "auth").SetResult(null!);
            // Single also proves that exactly one Logout link is shown to the signed-in admin.
            menu.FindAll("a").Single(x => x.TextContent == "Logout").Click();

            menu.WaitForAssertion(() => Assert.Contains("Login", menu.Markup));
            Assert.DoesNotContain("Settings", menu.Markup);
            // This confirms that logout cleared storage, not only the rendered menu.
            Assert.Contains(JSInterop.Invocations, x => x.Identifier == "localStorage.removeItem");
        }

        [Fact]
        public void A_wrong_password_is_reported()
        {
            // A 401 reply to the login route is how rejected credentials reach the modal, which
            // must turn it into the message awaited below.
            Routes["POST /api/Token/login"] = _ => new HttpResponseMessage(HttpStatusCode.Unauthorized);
            var modal = Render<LoginModal>();

            modal.Find("#LoginEmail").Change("admin@synerel.example");
            modal.Find("#LoginPassword").Change("wrong");
            modal.Find("form").Submit();

            modal.WaitForAssertion(() => Assert.Contains("Invalid email or password.", modal.Markup));
        }

        [Fact]
        public void The_deposit_setting_saves_a_changed_percentage()
        {
            Answer("GET /api/DepositSetting", new DepositSettingDto { IsRequiredDeposit = true, RequiredDepositPercentage = 20 });
            Answer("POST /api/DepositSetting", true);
            var modal = Render<DepositSettingModal>();

            // Waiting for 20 makes sure the loaded setting is in the input before it is changed,
            // so a late load cannot overwrite 35.
            modal.WaitForAssertion(() => Assert.Equal("20", modal.Find("#RequiredDepositPercentage").GetAttribute("value")));
            modal.Find("#RequiredDepositPercentage").Change("35");
            modal.Find("form").Submit();

            // The body is matched with a camelCase name and a bare number, so this checks the
            // posted JSON value, not the field's text.
            modal.WaitForAssertion(() => Assert.Contains(Requests, x => x.Route == "POST /api/DepositSetting" && x.Body!.Contains("\"requiredDepositPercentage\":35")));
        }

        [Fact]
        public void The_email_message_saves_typed_text()
        {
            Answer("GET /api/EmailTemplate", new EmailTemplateDto { Body = "<p>Thanks</p>" });
            Answer("PUT /api/EmailTemplate", true);
            // The toast container is rendered first so the success toast has somewhere to appear;
            // its markup is awaited below.
            var toasts = Render<BlazoredToasts>();
            var modal = Render<EmailTemplateModal>();
            var editor = modal.FindComponent<RadzenHtmlEditor>();

            modal.WaitForAssertion(() => Assert.Equal("<p>Thanks</p>", editor.Instance.Value));
            // As the editor's script reports typing, then the editor loses the focus.
            modal.InvokeAsync(() => editor.Instance.OnChange("<p>Thanks, see you soon</p>"));
            modal.Find(".rz-html-editor-content").Blur();
            modal.FindAll("button").First(x => x.TextContent.Trim() == "Save").Click();

            modal.WaitForAssertion(() => Assert.Contains("Email message was successfully saved.", toasts.Markup));
            // The saved text can only come from the OnChange call, since nothing is typed into the
            // editor's content element.
            Assert.Contains(Requests, x => x.Route == "PUT /api/EmailTemplate" && x.Body!.Contains("Thanks, see you soon"));
        }
    }
}
