/*
 * Signs in a customer, answers the account, booking history and one booking detail, then drives
 * the MyAccount page through bunit. The test checks that the details form is filled from the GET,
 * that saving sends every field with only the mobile number changed, and that choosing a booking
 * from the history loads and shows its services, vehicle and notes.
 */
using Bunit;
using SyneRel.Client.Pages;
using SyneRel.Model.Dtos;
using Xunit;

namespace SyneRel.Client.Tests
{
    public class MyAccountTests : ClientTestContext
    {
        [Fact]
        public void My_account_loads_the_details_sends_the_changed_ones_and_shows_a_chosen_booking()
        {
            // The id returned by SignIn is the one the page puts into its account and history
            // routes.
            var id = SignIn("customer", DateTime.UtcNow.AddHours(1));
            var bookingId = Guid.NewGuid();
            Answer($"GET /api/CustomerAccount/{id}", new CustomerAccountDto { Id = id, FirstName = "Ann", LastName = "Lee", Email = "ann@example.com", MobileNumber = "0400000000",
                Address = "1 George St", City = "Sydney", State = "NSW", PostalCode = "2000", Country = "Australia" });
            Answer("PUT /api/CustomerAccount", new CustomerAccountDto { Id = id });
            // Scheduled at 9:00 on 5 January 2027, which the page shows on the booking's button as
            // "5 Jan 2027 09:00 AM".
            Answer($"GET /api/Booking/history/{id}", new List<BookingHistoryDto> { new() { Id = bookingId, ScheduledTime = new DateTime(2027, 1, 5, 9, 0, 0), Total = 99, DepositAmount = 20 } });
            Answer($"GET /api/Booking/history/booking/{bookingId}", new DetailedBookingHistoryDto
            {
                Id = bookingId, Notes = "Side gate",
                CartItems = { new() { ServiceName = "Exterior Wash", ServiceItemName = "Premium Wash" } },
                VehicleDetails = { new() { Make = "Mazda", Model = "3" } },
            });
            var page = Render<MyAccount>();

            page.WaitForAssertion(() => Assert.Equal("Ann", page.Find("#FirstName").GetAttribute("value")));
            page.Find("#MobileNumber").Change("0411111111");
            // Form 0 is the details form; form 1 is for the password.
            page.FindAll("form")[0].Submit();
            page.FindAll("button").First(x => x.TextContent.Contains("5 Jan 2027 09:00 AM")).Click();

            page.WaitForAssertion(() => Assert.Contains("Exterior Wash - Premium Wash", page.Find("#booking-detail").TextContent));
            Assert.Contains("Mazda 3", page.Find("#booking-detail").TextContent);
            Assert.Contains("Side gate", page.Find("#booking-detail").TextContent);
            // An exact body: every field loaded is sent back, with only mobileNumber changed to
            // the entered value.
            Assert.Contains(Requests, x => x.Route == "PUT /api/CustomerAccount"
                && x.Body == $"{{\"id\":\"{id}\",\"firstName\":\"Ann\",\"lastName\":\"Lee\",\"email\":\"ann@example.com\",\"mobileNumber\":\"0411111111\",\"address\":\"1 George St\",\"city\":\"Sydney\",\"state\":\"NSW\",\"postalCode\":\"2000\",\"country\":\"Australia\"}}");
        }
    }
}
