/*
 * Renders the index page with one package, one package type and their services answered by the
 * API. It clicks both Add buttons and checks three things: the cart service raised one change per
 * add, localStorage received both items, and the cart count and booking link changed.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Xunit;

namespace SyneRel.Client.Tests
{
    public class ServicesPageTests : ClientTestContext
    {
        [Fact]
        public void Adding_two_items_puts_both_in_the_cart_and_raises_the_change()
        {
            Answer("GET /api/ServicePackage", new List<ServicePackageDto> { new() { Id = 1, Name = "Detailing" } });
            Answer("GET /api/Service/services-without-package/1", new List<ServiceDto>
            {
                new() { Id = 1, Name = "Wash", ServiceItems = { new() { Id = 1, Name = "Standard", Price = 60, WorkHours = 1 } } },
            });
            Answer("GET /api/PackageType/list/1", new List<PackageTypeDto> { new() { Id = 2, Name = "Sedan" } });
            // Package 1 and type 2 in this route come from the answers above; the ranged item (150
            // to 250) is expected to be stored at its lower bound, 150.
            Answer("GET /api/Service/list/1/2", new List<ServiceDto>
            {
                new() { Id = 2, Name = "Interior", ServiceItems = { new() { Id = 2, Name = "Full", IsPriceRange = true, PriceFrom = 150, PriceTo = 250, PlusGST = true, WorkHours = 3 } } },
            });
            var changes = 0;
            Services.GetRequiredService<ICartService>().OnCartChange += () => changes++;
            var page = Render<Pages.Index>();

            // The lists arrive asynchronously, so the clicks wait until both services' single
            // items show an Add button.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("button").Count(x => x.TextContent == "Add")));
            page.FindAll("button").First(x => x.TextContent == "Add").Click();
            page.FindAll("button").First(x => x.TextContent == "Add").Click();

            Assert.Equal(2, changes);
            // The last setItem call, after the second add, carries the whole cart as its value
            // argument.
            var stored = (string)JSInterop.Invocations["localStorage.setItem"].Last().Arguments[1]!;
            Assert.Contains("\"ServiceItemName\":\"Standard\",\"Price\":60", stored);
            Assert.Contains("\"PackageType\":\"Sedan\",\"ServiceName\":\"Interior\",\"ServiceItemName\":\"Full\",\"Price\":150,\"Hours\":3,\"PlusGST\":true", stored);
            Assert.Equal("2", page.Find("#cart-count").TextContent);
            Assert.Equal("/booking", page.Find("a.btn-gold").GetAttribute("href"));
        }
    }
}
