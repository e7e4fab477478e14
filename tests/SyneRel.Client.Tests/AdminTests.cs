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
        private string Uri => Services.GetRequiredService<NavigationManager>().Uri;

        public AdminTests()
        {
            SignIn("admin", DateTime.UtcNow.AddHours(1));
            Answer("GET /api/ServicePackage/1", new ServicePackageDto { Id = 1, Name = "Detailing" });
            Answer("GET /api/PackageType/list/1", new List<PackageTypeDto> { new() { Id = 2, Name = "Sedan" } });
            Answer("GET /api/Service/services-without-package/1", new List<ServiceDto>
            {
                new() { Id = 5, ServicePackageId = 1, Name = "Wash", Details = "<p>Hand wash</p>", ServiceItems = { new() { Id = 9, Name = "Standard", Price = 60, WorkHours = 1 } } },
            });
            Answer("GET /api/Service/list/1/2", new List<ServiceDto> { new() { Id = 6, Name = "Interior" } });
        }

        [Fact]
        public void A_package_without_name_or_images_shows_three_messages_and_sends_nothing()
        {
            var modal = Render<AddServicePackageModal>();

            modal.Find("form").Submit();

            Assert.Contains("Name is required.\nImage 1 is required.\nImage 2 is required.", modal.Find(".alert").TextContent);
            Assert.Empty(Requests);
        }

        [Fact]
        public void A_saved_package_with_both_images_goes_to_its_package_types()
        {
            Answer("POST /api/ServicePackage", new ServicePackageDto { Id = 7, Name = "Tyres" });
            var modal = Render<AddServicePackageModal>();
            var image = new ImageFileDto { base64data = "iVBORw0KGgo=", contentType = "image/png", fileName = "tyre.png" };
            // Rescaling a picked file needs the browser (bunit's files refuse RequestImageFileAsync), so
            // the two images are given as Image1OnChange and Image2OnChange store them.
            foreach (var field in new[] { "image1", "image2" })
            {
                typeof(AddServicePackageModal).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(modal.Instance, image);
            }

            modal.Find("#Name").Change("Tyres");
            modal.Find("form").Submit();

            modal.WaitForAssertion(() => Assert.EndsWith("/admin/service-package/7/package-types", Uri));
            Assert.Contains(Requests, x => x.Route == "POST /api/ServicePackage" && x.Body!.Contains("\"imagePath2\":\"iVBORw0KGgo=\""));
        }

        [Fact]
        public void The_package_page_lists_untyped_services_then_a_chosen_type()
        {
            var page = Render<PackageTypes>(p => p.Add(x => x.Id, 1));

            page.WaitForAssertion(() => Assert.Contains("Wash", page.Find("h2").TextContent));
            Assert.Contains("Standard", page.Markup);
            page.Find("#PackageType").Change("2");

            page.WaitForAssertion(() => Assert.Equal("Interior", page.Find("h2").TextContent));
        }

        [Fact]
        public void Editing_a_service_and_adding_an_item_send_what_was_entered_and_reload_the_list()
        {
            Answer("GET /api/Service/5", new ServiceDto { Id = 5, ServicePackageId = 1, Name = "Wash", Details = "<p>Hand wash</p>" });
            Answer("PUT /api/Service", new ServiceDto { Id = 5 });
            Answer("POST /api/ServiceItem", new ServiceItemDto { Id = 10 });
            var page = Render<PackageTypes>(p => p.Add(x => x.Id, 1));
            int loads() => Requests.Count(x => x.Route == "GET /api/Service/services-without-package/1");

            page.WaitForElement("div.btn-success").Click();
            page.WaitForAssertion(() => Assert.Equal("Wash", page.Find("#ServiceName").GetAttribute("value")));
            page.Find("#ServiceName").Change("Hand Wash");
            page.Find("#modal-edit-service form").Submit();
            page.WaitForAssertion(() => Assert.Equal(2, loads()));

            page.FindAll("button").First(x => x.TextContent == "Add Item").Click();
            page.Find("#modal-service-item-add form").Submit();
            Assert.Contains("Name is required.", page.Find("#modal-service-item-add .alert").TextContent);
            page.Find("#modal-service-item-add-Name").Change("Deluxe");
            page.Find("#modal-service-item-add-Price").Change("120");
            page.Find("#modal-service-item-add form").Submit();
            page.WaitForAssertion(() => Assert.Equal(3, loads()));

            Assert.Contains(Requests, x => x.Route == "PUT /api/Service" && x.Body!.Contains("\"id\":5,\"servicePackageId\":1,\"packageTypeId\":null,\"name\":\"Hand Wash\""));
            Assert.Contains(Requests, x => x.Route == "POST /api/ServiceItem" && x.Body!.Contains("\"serviceId\":5,\"name\":\"Deluxe\"") && x.Body.Contains("\"price\":120"));
        }

        [Fact]
        public void A_non_admin_is_sent_home()
        {
            SignIn("customer", DateTime.UtcNow.AddHours(1));
            Answer("GET /api/ServicePackage", new List<ServicePackageDto>());

            Render<ServicePackages>();

            Assert.Equal("http://localhost/", Uri);
        }
    }
}
