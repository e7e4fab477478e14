/*
 * Drives the admin pages and modals through bunit against canned route replies, checking what they
 * render and which requests they record. The constructor signs in an admin whose token lasts an
 * hour and answers the package-1 routes the catalogue pages load, so each test starts from the
 * same data: package 1 "Detailing", type 2 "Sedan", untyped service 5 with item 9, and service 6
 * under type 2. Each test adds replies for the writes it expects, changes inputs and submits
 * forms, then inspects Requests, often by matching JSON body fragments, which rely on camel-case
 * names in declaration order. The validation tests accept GETs from page loads but no other
 * request.
 */
using System.Reflection;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SyneRel.Client.Pages.Admin;
using SyneRel.Model.Dtos;
using Xunit;

namespace SyneRel.Client.Tests
{
    public class AdminTests : ClientTestContext
    {
        /// <summary>
        /// Read from NavigationManager on each use, so it reflects any navigation made during the
        /// test.
        /// </summary>
        private string Uri => Services.GetRequiredService<NavigationManager>().Uri;
        /// <summary>
        /// Kept because the MyAccount page in the last test loads the signed-in account and its
        /// booking history by this id.
        /// </summary>
        private readonly Guid adminId;

        public AdminTests()
        {
            // The hour of validity keeps the token unexpired throughout a test; the "admin" access
            // type is what lets the admin pages stay put, as A_non_admin_is_sent_home shows for
            // "customer".
            adminId = SignIn("admin", DateTime.UtcNow.AddHours(1));
            Answer("GET /api/ServicePackage/1", new ServicePackageDto { Id = 1, Name = "Detailing" });
            Answer("GET /api/PackageType/list/1", new List<PackageTypeDto> { new() { Id = 2, Name = "Sedan" } });
            // This single untyped service supplies the edit button, the "Standard" item and the
            // item button that the later tests open.
            Answer("GET /api/Service/services-without-package/1", new List<ServiceDto>
            {
                new() { Id = 5, ServicePackageId = 1, Name = "Wash", Details = "<p>Hand wash</p>", ServiceItems = { new() { Id = 9, Name = "Standard", Price = 60, WorkHours = 1 } } },
            });
            // Package 1 and type 2, the reply that appears once type "2" is picked in the package
            // page test.
            Answer("GET /api/Service/list/1/2", new List<ServiceDto> { new() { Id = 6, Name = "Interior" } });
        }

        [Fact]
        public void A_package_without_name_or_images_shows_three_messages_and_sends_nothing()
        {
            var modal = Render<AddServicePackageModal>();

            modal.Find("form").Submit();

            // The three messages come in one alert, joined by newlines in the order name, image 1,
            // image 2.
            Assert.Contains("Name is required.\nImage 1 is required.\nImage 2 is required.", modal.Find(".alert").TextContent);
            // Empty, not just free of POSTs: the modal makes no request of any kind before or
            // after a failed submit.
            Assert.Empty(Requests);
        }

        [Fact]
        public void A_saved_package_with_both_images_goes_to_its_package_types()
        {
            // The returned id 7 is what the redirect below is built from.
            Answer("POST /api/ServicePackage", new ServicePackageDto { Id = 7, Name = "Tyres" });
            var modal = Render<AddServicePackageModal>();
            var image = new ImageFileDto { base64data = "iVBORw0KGgo=", contentType = "image/png", fileName = "tyre.png" };
            // Rescaling a picked file needs the browser (bunit's files refuse RequestImageFileAsync), so
            // the two images are given as Image1OnChange and Image2OnChange store them.
            foreach (var field in new[] { "image1", "image2" })
            {
                // The private fields are set by reflection; if either is renamed, GetField returns
                // null and SetValue throws a NullReferenceException.
                typeof(AddServicePackageModal).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(modal.Instance, image);
            }

            modal.Find("#Name").Change("Tyres");
            modal.Find("form").Submit();

            // Saving is asynchronous, so the redirect is awaited instead of asserted at once.
            modal.WaitForAssertion(() => Assert.EndsWith("/admin/service-package/7/package-types", Uri));
            // The base64 data, not a file name, is what the request carries as imagePath2.
            Assert.Contains(Requests, x => x.Route == "POST /api/ServicePackage" && x.Body!.Contains("\"imagePath2\":\"iVBORw0KGgo=\""));
        }

        [Fact]
        public void The_package_page_lists_untyped_services_then_a_chosen_type()
        {
            var page = Render<PackageTypes>(p => p.Add(x => x.Id, 1));

            // The h2 first shows the untyped services, so "Wash" appears before any type is
            // chosen.
            page.WaitForAssertion(() => Assert.Contains("Wash", page.Find("h2").TextContent));
            Assert.Contains("Standard", page.Markup);
            // Picking type 2 makes the page load GET /api/Service/list/1/2.
            page.Find("#PackageType").Change("2");

            // Equal rather than Contains: after the change the heading holds only the typed
            // service.
            page.WaitForAssertion(() => Assert.Equal("Interior", page.Find("h2").TextContent));
        }

        [Fact]
        public void Editing_a_service_and_adding_an_item_send_what_was_entered_and_reload_the_list()
        {
            Answer("GET /api/Service/5", new ServiceDto { Id = 5, ServicePackageId = 1, Name = "Wash", Details = "<p>Hand wash</p>" });
            Answer("PUT /api/Service", new ServiceDto { Id = 5 });
            Answer("POST /api/ServiceItem", new ServiceItemDto { Id = 10 });
            var page = Render<PackageTypes>(p => p.Add(x => x.Id, 1));
            // Counts reloads of the untyped list: one at first render, then one after each
            // successful save, so 2 after the edit and 3 after the item is added.
            int loads() => Requests.Count(x => x.Route == "GET /api/Service/services-without-package/1");

            // The only div.btn-success belongs to service 5; the wait below confirms that its edit
            // form is filled from GET /api/Service/5.
            page.WaitForElement("div.btn-success").Click();
            page.WaitForAssertion(() => Assert.Equal("Wash", page.Find("#ServiceName").GetAttribute("value")));
            page.Find("#ServiceName").Change("Hand Wash");
            page.Find("#modal-edit-service form").Submit();
            page.WaitForAssertion(() => Assert.Equal(2, loads()));

            page.FindAll("button").First(x => x.TextContent == "Add Item").Click();
            // An empty item form shows its message and sends nothing, so the count stays at 2
            // until the valid submit.
            page.Find("#modal-service-item-add form").Submit();
            Assert.Contains("Name is required.", page.Find("#modal-service-item-add .alert").TextContent);
            page.Find("#modal-service-item-add-Name").Change("Deluxe");
            page.Find("#modal-service-item-add-Price").Change("120");
            page.Find("#modal-service-item-add form").Submit();
            page.WaitForAssertion(() => Assert.Equal(3, loads()));

            // packageTypeId is null because service 5 has no type; the fragment also fixes the
            // order of the first four properties.
            Assert.Contains(Requests, x => x.Route == "PUT /api/Service" && x.Body!.Contains("\"id\":5,\"servicePackageId\":1,\"packageTypeId\":null,\"name\":\"Hand Wash\""));
            Assert.Contains(Requests, x => x.Route == "POST /api/ServiceItem" && x.Body!.Contains("\"serviceId\":5,\"name\":\"Deluxe\"") && x.Body.Contains("\"price\":120"));
        }

        [Fact]
        public void Editing_an_items_price_sends_it_and_reloads_the_list()
        {
            Answer("GET /api/ServiceItem/9", new ServiceItemDto { Id = 9, ServiceId = 5, Name = "Standard", Price = 60, WorkHours = 1 });
            Answer("PUT /api/ServiceItem", new ServiceItemDto { Id = 9 });
            var page = Render<PackageTypes>(p => p.Add(x => x.Id, 1));

            // The only button.btn-rounded is the one for item 9, whose form is then filled from
            // GET /api/ServiceItem/9.
            page.WaitForElement("button.btn-rounded").Click();
            page.WaitForAssertion(() => Assert.Equal("60", page.Find("#modal-service-item-edit-Price").GetAttribute("value")));
            page.Find("#modal-service-item-edit-Price").Change("65");
            page.Find("#modal-service-item-edit form").Submit();

            // One reload after the save, on top of the first load.
            page.WaitForAssertion(() => Assert.Equal(2, Requests.Count(x => x.Route == "GET /api/Service/services-without-package/1")));
            Assert.Contains(Requests, x => x.Route == "PUT /api/ServiceItem" && x.Body!.Contains("\"id\":9,") && x.Body.Contains("\"serviceId\":5,\"name\":\"Standard\"") && x.Body.Contains("\"price\":65"));
        }

        [Fact]
        public void A_non_admin_is_sent_home()
        {
            // Signing in again replaces the admin of the constructor with a customer.
            SignIn("customer", DateTime.UtcNow.AddHours(1));
            Answer("GET /api/ServicePackage", new List<ServicePackageDto>());
            // Navigating first makes the redirect visible as a change of Uri.
            Services.GetRequiredService<NavigationManager>().NavigateTo("/admin/service-packages");

            Render<ServicePackages>();

            // The page sends a non-admin to the site root.
            Assert.Equal("http://localhost/", Uri);
        }
        [Fact]
        public void Adding_a_policy_sends_it_and_loads_the_list_again()
        {
            Answer("GET /api/Policy", new List<PolicyDto> { new() { Id = 1, Title = "Cancellation Policy" } });
            Answer("POST /api/Policy", new PolicyDto { Id = 2, Title = "Refunds" });
            var page = Render<Policies>();

            page.WaitForAssertion(() => Assert.Contains("Cancellation Policy", page.Find("li").TextContent));
            page.FindAll("button").First(x => x.TextContent == "Add Policy").Click();
            page.Find("#PolicyTitle").Change("Refunds");
            page.Find("#modal-policy form").Submit();

            // Two loads: the first render and the reload after the add.
            page.WaitForAssertion(() => Assert.Equal(2, Requests.Count(x => x.Route == "GET /api/Policy")));
            // A new policy goes out with id 0.
            Assert.Contains(Requests, x => x.Route == "POST /api/Policy" && x.Body!.Contains("\"id\":0,\"title\":\"Refunds\""));
        }

        [Fact]
        public void Changing_an_accounts_password_sends_the_id_and_the_new_password()
        {
            var id = Guid.NewGuid();
            Answer("GET /api/CustomerAccount", new List<CustomerAccountDto> { new() { Id = id, FirstName = "Ann", LastName = "Lee", Email = "ann@example.com" } });
            Answer("PUT /api/CustomerAccount/admin-change-password", new ChangePasswordResponseDto { Status = "success", StatusMessage = "Password was changed." });
            var page = Render<CustomerSetting>();

            page.WaitForAssertion(() => Assert.Contains("ann@example.com", page.Find("tbody").TextContent));
            page.FindAll("button").First(x => x.TextContent == "Change Password").Click();
            page.Find("#AdminNewPassword").Change("New1!");
            page.Find("#AdminConfirmPassword").Change("New1!");
            page.Find("form").Submit();

            // The whole body is compared, so the request must hold exactly the id and the new
            // password and nothing else.
            page.WaitForAssertion(() => Assert.Contains(Requests, x => x.Route == "PUT /api/CustomerAccount/admin-change-password" && x.Body == $"{{\"id\":\"{id}\",\"newPassword\":\"New1!\"}}"));
        }

        [Fact]
        public void An_empty_policy_title_or_a_differing_password_confirmation_sends_nothing()
        {
            // Answered because the MyAccount page loads the signed-in account and its history when
            // rendered.
            Answer($"GET /api/CustomerAccount/{adminId}", new CustomerAccountDto { Id = adminId, FirstName = "Site" });
            Answer($"GET /api/Booking/history/{adminId}", new List<BookingHistoryDto>());
            var policy = Render<PolicyModal>();
            var admin = Render<AdminChangePasswordModal>();
            var account = Render<Pages.MyAccount>();

            policy.Find("form").Submit();
            admin.Find("#AdminNewPassword").Change("New1!");
            admin.Find("#AdminConfirmPassword").Change("New2!");
            admin.Find("form").Submit();
            account.WaitForElement("#NewPassword").Change("New1!");
            account.Find("#ConfirmPassword").Change("New2!");
            // The second form on MyAccount is the password form; the first holds the account
            // details.
            account.FindAll("form")[1].Submit();

            Assert.Contains("Title is required.", policy.Find(".alert").TextContent);
            Assert.Contains("Enter the new password and the same confirmation.", admin.Find(".alert").TextContent);
            Assert.Contains("The new password and its confirmation differ.", account.Find(".alert").TextContent);
            // GETs from the page loads are allowed; any POST or PUT would fail the test.
            Assert.DoesNotContain(Requests, x => !x.Route.StartsWith("GET"));
        }
    }
}
