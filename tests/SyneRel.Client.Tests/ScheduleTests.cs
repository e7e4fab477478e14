/*
 * Drives the booking page through its steps: pick a day and a start time, enter vehicles, enter
 * personal details and accept the policies, then review the summary and submit. The constructor
 * stores a two-item cart of one hour each and answers deposit settings, one policy and two
 * appointments, so every start needs a free two-hour span. The private helpers chain:
 * RenderAndPickDay picks Day, FillUpToPersonalInformation chooses 8:00 AM and moves on,
 * FillVehicle fills one vehicle, and FillPersonalInformation fills the contact fields. Browser
 * calls are faked with bunit's JSInterop, and the calls the browser would make back into the page
 * are made directly.
 */
using System.Net;
using Blazored.Toast;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using SyneRel.Client.Pages;
using SyneRel.Model.Dtos;
using Xunit;

namespace SyneRel.Client.Tests
{
    public class ScheduleTests : ClientTestContext
    {
        /// <summary>
        /// The 10th of next month is always in the future, and Day, Day+1 and Day+2 (the 10th to
        /// 12th) fall in the same month; on 20 March, for example, Day is 10 April.
        /// </summary>
        private static readonly DateTime Day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 10).AddMonths(1);

        public ScheduleTests()
        {
            // Two items of one hour each, so each start needs a two-hour span; the first is priced
            // before GST, the second with GST included.
            Store("cart", new List<CartItemsDto>
            {
                new() { ServicePackage = "Detailing", ServiceName = "Wash", ServiceItemName = "Sedan", Price = 100, Hours = 1, PlusGST = true },
                new() { ServicePackage = "Detailing", ServiceName = "Polish", ServiceItemName = "Sedan", Price = 110, Hours = 1 },
            });
            Answer("GET /api/DepositSetting", new DepositSettingDto());
            Answer("GET /api/Policy", new List<PolicyDto> { new() { Id = 1, Title = "Cancellation", Detail = "<p>24 hours</p>" } });
            // Day has one appointment from 10 AM to noon; Day+1 is booked from 8 AM to 6 PM,
            // filling the whole day.
            Answer("GET /api/AppointmentSchedule", new List<AppointmentScheduleDto>
            {
                new() { StartTime = Day.AddHours(10), EndTime = Day.AddHours(12) },
                new() { StartTime = Day.AddDays(1).AddHours(8), EndTime = Day.AddDays(1).AddHours(18) },
            });
        }

        private IRenderedComponent<Schedule> RenderAndPickDay()
        {
            var cut = Render<Schedule>();
            var picker = cut.WaitForComponent<RadzenDatePicker<DateTime?>>();
            // Both callbacks are raised, as a user's pick would raise them: ValueChanged sets the
            // bound value before Change acts on it.
            cut.InvokeAsync(() => picker.Instance.ValueChanged.InvokeAsync(Day));
            cut.InvokeAsync(() => picker.Instance.Change.InvokeAsync(Day));
            return cut;
        }

        [Fact]
        public void Available_times_leave_out_starts_whose_span_meets_an_appointment_or_closing()
        {
            var cut = RenderAndPickDay();

            // Only buttons with a colon are kept, since other gold buttons are not times.
            var times = cut.FindAll("button.btn-gold").Select(x => x.TextContent.Trim()).Where(x => x.Contains(':')).ToList();
            // With a two-hour span, 9, 10 and 11 AM would overlap the 10–12 appointment and 5 PM
            // would end after 6 PM, while 8 AM ends at 10 exactly and stays.
            Assert.Equal(new[] { "8:00 AM", "12:00 PM", "1:00 PM", "2:00 PM", "3:00 PM", "4:00 PM" }, times);
        }

        [Fact]
        public void A_day_with_no_room_is_disabled()
        {
            var cut = RenderAndPickDay();

            // Day+1 is booked from 8 to 6, so it has no room; Day+2 has no appointments and
            // carries no aria-disabled at all.
            Assert.Equal("true", cut.Find($"td[id$='-day-{Day.AddDays(1):yyyy-MM-dd}']").GetAttribute("aria-disabled"));
            Assert.Null(cut.Find($"td[id$='-day-{Day.AddDays(2):yyyy-MM-dd}']").GetAttribute("aria-disabled"));
        }

        private IRenderedComponent<Schedule> FillUpToPersonalInformation()
        {
            var cut = RenderAndPickDay();
            // Choosing 8:00 AM and pressing Next leaves the page on the vehicle step.
            cut.FindAll("button.btn-gold").First(x => x.TextContent.Contains("8:00 AM")).Click();
            cut.FindAll("button").First(x => x.TextContent.Trim() == "Next").Click();
            return cut;
        }

        [Fact]
        public void An_empty_vehicle_row_shows_its_messages_and_blocks_the_next_step()
        {
            var cut = FillUpToPersonalInformation();

            cut.FindAll("button").First(x => x.TextContent.Contains("Add more vehicle")).Click();
            cut.FindAll("button").Last(x => x.TextContent.Trim() == "Next").Click();

            Assert.Contains("The Make field is required.", cut.Markup);
            Assert.Contains("The Year field is required.", cut.Markup);
            Assert.Single(cut.FindAll("input#Make"));
            // No FirstName input means the page has not moved past the vehicle step.
            Assert.Empty(cut.FindAll("input#FirstName"));
        }

        private IRenderedComponent<Schedule> FillVehicle(IRenderedComponent<Schedule> cut)
        {
            foreach (var (id, text) in new[] { ("Make", "Mazda"), ("Model", "3"), ("Color", "Red"), ("Year", "2020") })
            {
                cut.Find($"input#{id}").Change(text);
            }
            cut.Find("select#Condition").Change("Good");
            cut.FindAll("button").Last(x => x.TextContent.Trim() == "Next").Click();
            return cut;
        }

        [Fact]
        public void Submit_stays_disabled_until_every_policy_is_ticked()
        {
            Answer("GET /api/Policy", new List<PolicyDto> { new() { Id = 1, Title = "Cancellation" }, new() { Id = 2, Title = "Privacy" } });
            // The handler's result stands for the number of ticked policies and is set before each
            // check below.
            var count = JSInterop.Setup<int>("getCountAggreedPolicy");
            var cut = FillVehicle(FillUpToPersonalInformation());
            bool disabled() => cut.FindAll("button").First(x => x.TextContent.Contains("Book Appointment")).HasAttribute("disabled");

            count.SetResult(1);
            cut.FindAll("input.chk-policy")[0].Change(true);
            // Ticking makes the page call ValidateAndEnableSubmitBookingButton in the browser; the
            // test then makes the call the browser would make back into the page.
            JSInterop.VerifyInvoke("ValidateAndEnableSubmitBookingButton");
            cut.InvokeAsync(() => cut.Instance.JsValidateAndEnableSubmitBookingButton());
            // One of two policies ticked, so the button stays disabled.
            Assert.True(disabled());

            count.SetResult(2);
            cut.InvokeAsync(() => cut.Instance.JsValidateAndEnableSubmitBookingButton());
            Assert.False(disabled());
        }

        [Fact]
        public void A_picked_address_fills_the_five_fields()
        {
            var cut = FillVehicle(FillUpToPersonalInformation());

            // The page passes itself to initAddressSearch as a DotNetObjectReference, which is
            // what lets the script call selectAddress.
            Assert.IsType<Microsoft.JSInterop.DotNetObjectReference<Schedule>>(JSInterop.Invocations["initAddressSearch"].Last().Arguments[0]);
            cut.InvokeAsync(() => cut.Instance.selectAddress("12 George St", "Sydney", "NSW", "2000", "Australia"));

            Assert.Equal(new[] { "12 George St", "Sydney", "NSW", "2000", "Australia" },
                new[] { "Address", "City", "State", "PostalCode", "Country" }.Select(id => cut.Find($"input#{id}").GetAttribute("value")));
        }

        private IRenderedComponent<Schedule> FillPersonalInformation()
        {
            var cut = FillVehicle(FillUpToPersonalInformation());
            foreach (var (id, text) in new[] { ("FirstName", "Ann"), ("LastName", "Lee"), ("Email", "ann@example.com"), ("MobileNumber", "0400000000"),
                ("Address", "1 George St"), ("City", "Sydney"), ("State", "NSW"), ("PostalCode", "2000"), ("Country", "Australia") })
            {
                cut.Find($"input#{id}").Change(text);
            }
            // Checks the submit button against the policy count the test has set up, if any.
            cut.InvokeAsync(() => cut.Instance.JsValidateAndEnableSubmitBookingButton());
            return cut;
        }

        [Fact]
        public void Summary_and_deposit_are_in_cents_with_GST_added_to_plus_GST_prices_and_shown_inside_the_others()
        {
            Answer("GET /api/DepositSetting", new DepositSettingDto { IsRequiredDeposit = true, RequiredDepositPercentage = 15 });
            Store("cart", new List<CartItemsDto>
            {
                new() { ServicePackage = "Detailing", ServiceName = "Wash", ServiceItemName = "Sedan", Price = 45.55m, Hours = 1, PlusGST = true },
                new() { ServicePackage = "Detailing", ServiceName = "Polish", ServiceItemName = "Sedan", Price = 50.19m, Hours = 1 },
            });
            var cut = FillPersonalInformation();
            cut.FindAll("button").Last(x => x.TextContent.Trim() == "Next").Click();

            // Wash: 10% of 45.55 is 4.555, shown as 4.56 and added. Polish: the GST inside 50.19
            // is 50.19 / 11 ≈ 4.5627, shown as 4.56. Together 9.12, and the total is 45.55 + 4.56
            // + 50.19 = 100.30 over 1 + 1 hours.
            Assert.Contains("Exclude GST 10%: 4.56", cut.Markup);
            Assert.Contains("Including GST 10%: 4.56", cut.Markup);
            Assert.Contains("$9.12", cut.Markup);
            Assert.Contains("$100.30", cut.Markup);
            Assert.Contains("2 Hr(s).", cut.Markup);
            // 15 % of $100.30 is $15.045: a half cent, rounded up as the field's minimum is.
            Assert.Equal("$15.05", cut.Find("input.rz-numeric-input").GetAttribute("value"));
        }

        [Fact]
        public void A_booking_that_goes_through_empties_the_cart_and_goes_home()
        {
            Answer("POST /api/Booking", new BookingDto { Id = Guid.NewGuid() });
            // One policy is answered by the constructor, so a count of 1 means all of them are
            // ticked.
            JSInterop.Setup<int>("getCountAggreedPolicy").SetResult(1);
            var navigation = Services.GetRequiredService<NavigationManager>();
            // Starting on /booking makes the move home observable.
            navigation.NavigateTo("/booking");
            // Rendered so the success toast has somewhere to appear.
            var toasts = Render<BlazoredToasts>();
            var cut = FillPersonalInformation();

            cut.FindAll("button").First(x => x.TextContent.Contains("Book Appointment")).Click();

            cut.WaitForAssertion(() => Assert.Equal("http://localhost/", navigation.Uri));
            Assert.Contains("Booking submitted successful.", toasts.Markup);
            Assert.Equal("cart", JSInterop.VerifyInvoke("localStorage.removeItem").Arguments.Single());
            // 220 is 100 plus 10 GST for Wash and 110 with GST already included for Polish.
            Assert.Contains(Requests, x => x.Route == "POST /api/Booking" && x.Body!.Contains("Mazda") && x.Body.Contains("\"total\":220"));
        }

        [Fact]
        public void A_refused_booking_shows_its_message()
        {
            // A 400 with no body stands for a refused booking.
            Answer("POST /api/Booking", null, HttpStatusCode.BadRequest);
            JSInterop.Setup<int>("getCountAggreedPolicy").SetResult(1);
            var cut = FillPersonalInformation();

            cut.FindAll("button").First(x => x.TextContent.Contains("Book Appointment")).Click();

            cut.WaitForAssertion(() => Assert.Contains("Error saving booking", cut.Markup));
            // Exactly one POST: the page does not resend after the refusal.
            Assert.Single(Requests, x => x.Route == "POST /api/Booking");
        }
    }
}
