/*
 * Runs the client's service interfaces against the in-process API server, with Get<T> resolving a
 * service wired to that server. Store("auth", ...) puts a token pair where the client reads it,
 * while Server.Services' Store is the server's own data, which some tests inspect directly. The
 * tests cover login, token refresh and password reset, account registration and access rules,
 * bookings and their history, settings and policies, and the service catalogue from package to
 * item.
 */
using Microsoft.Extensions.DependencyInjection;
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using SyneRel.Server;
using Xunit;

namespace SyneRel.Client.Tests
{
    public class ServerRouteTests : ServerTestContext
    {
        /// <summary>
        /// Credentials of an admin account the server already holds: logging in with them succeeds
        /// without any registration.
        /// </summary>
        private static readonly LoginRequestDto Admin = new() { Email = "admin@synerel.example", Password = "Admin123!" };

        [Fact]
        public async Task Login_refresh_and_password_reset()
        {
            var login = Get<ILoginService>();
            var token = await login.Login(Admin);
            Assert.Null(await login.Login(new LoginRequestDto { Email = Admin.Email, Password = "wrong" }));
            // The access type comes from the token's "accessType" claim, which is "admin" for this
            // account.
            Assert.Equal("admin", await Get<ITokenValidationService>().GetAccessType(token.AccessToken!));
            // RefreshToken reads the stored pair, so it must be stored first.
            Store("auth", token);
            var refreshed = await login.RefreshToken();
            // Each refresh issues a new random refresh token.
            Assert.NotEqual(token.RefreshToken, refreshed.RefreshToken);
            // A refresh token works only once: a second refresh returns null.
            Assert.Null(await login.RefreshToken());

            Assert.Equal("success", (await login.ForgotPasswordRequest(new ForgotPasswordRequestDto { Email = Admin.Email })).Status);
            // Exactly one reset request is recorded; its id is what the validation and reset calls
            // take.
            var id = Server.Services.GetRequiredService<Store>().ForgotPasswordRequests.Single().Id;
            Assert.Equal(Admin.Email, (await login.ValidateForgotPasswordRequest(id)).Email);
            // An unknown id yields null, not an empty result.
            Assert.Null(await login.ValidateForgotPasswordRequest(Guid.NewGuid()));
            Assert.Equal("success", (await Get<ICustomerAccountService>().ResetPassword(new ForgotPasswordResetDto { Id = id, NewPassword = "New1!" })).Status);
            Assert.NotNull(await login.Login(new LoginRequestDto { Email = Admin.Email, Password = "New1!" }));
        }

        [Fact]
        public async Task Register_read_update_and_change_password()
        {
            var accounts = Get<ICustomerAccountService>();
            var registration = new CustomerRegistrationRequestDto { FirstName = "Ann", LastName = "Lee", Email = "ann@example.com", Password = "Secret1!" };
            var account = await accounts.AddCustomerAccount(registration);
            // Registering the same email twice returns null.
            Assert.Null(await accounts.AddCustomerAccount(registration));

            await accounts.UpdateCustomerAccount(new UpdateCustomerInfoRequestDto { Id = account.Id, FirstName = "Anna", LastName = "Lee", Email = "ann@example.com", City = "Sydney" });
            var read = await accounts.FindCustomerAccountById(account.Id);
            Assert.Equal(("Anna", "Sydney"), (read.FirstName, read.City));

            // A wrong current password gives status "error" and leaves the password unchanged, as
            // the successful change with "Secret1!" below shows.
            var wrong = await accounts.ChangePassword(new ChangePasswordRequestDto { Id = account.Id, CurrentPassword = "nope", NewPassword = "Other1!" });
            Assert.Equal("error", wrong.Status);
            Assert.Equal("success", (await accounts.ChangePassword(new ChangePasswordRequestDto { Id = account.Id, CurrentPassword = "Secret1!", NewPassword = "Other1!" })).Status);
            Assert.NotNull(await Get<ILoginService>().Login(new LoginRequestDto { Email = "ann@example.com", Password = "Other1!" }));
        }

        [Fact]
        public async Task The_account_list_needs_an_admin_token()
        {
            var accounts = Get<ICustomerAccountService>();
            await accounts.AddCustomerAccount(new CustomerRegistrationRequestDto { Email = "ann@example.com", Password = "Secret1!" });
            var customer = await Get<ILoginService>().Login(new LoginRequestDto { Email = "ann@example.com", Password = "Secret1!" });
            var admin = await Get<ILoginService>().Login(Admin);
            var client = Get<HttpClient>();

            client.DefaultRequestHeaders.Authorization = new("bearer", customer.AccessToken);
            // Ann's token is valid but has no admin access type, so the account list is refused
            // with 401.
            Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await client.GetAsync("api/CustomerAccount")).StatusCode);
            Store("auth", admin);
            // Two accounts: the admin the server starts with and Ann.
            Assert.Equal(2, (await accounts.GetCustomerAccounts()).Count);
        }

        [Fact]
        public async Task A_booking_takes_its_time_and_shows_in_the_history()
        {
            var customer = await Get<ICustomerAccountService>().AddCustomerAccount(new CustomerRegistrationRequestDto { Email = "ann@example.com", Password = "Secret1!" });
            // Two days ahead at 9 AM keeps the booking in the future.
            var at = DateTime.Today.AddDays(2).AddHours(9);
            var booking = new BookingRequestDto
            {
                CustomerId = customer.Id, ScheduledTime = at, Total = 99, DepositAmount = 20,
                CartItems = { new CartItemsDto { ServiceName = "Exterior Wash", Price = 90, Hours = 2, PlusGST = true } },
                StripePayment = new StripePaymentDto { CardNumber = "4242 4242 4242 4242" },
            };
            var bookings = Get<IBookingService>();

            Assert.Equal("success", (await bookings.SubmitBooking(booking)).Status);
            // The booked slot runs for the cart's hours, here 9 to 11.
            Assert.Contains(await Get<IAppointmentScheduleService>().GetFutureAppointmentSchedules(), x => x.StartTime == at && x.EndTime == at.AddHours(2));
            var history = Assert.Single(await bookings.GetBookingHistoryByCustomerId(customer.Id));
            var detail = await bookings.FindBookingById(history.Id);
            Assert.Equal(("Exterior Wash", 20m), (detail.CartItems.Single().ServiceName, detail.DepositAmount));
            booking.ScheduledTime = at.AddHours(1);
            // Starting an hour later overlaps the 9–11 slot already taken, so the second booking
            // throws.
            await Assert.ThrowsAsync<Exception>(() => bookings.SubmitBooking(booking));
            // The card number is not kept anywhere in the stored bookings.
            Assert.DoesNotContain("4242", System.Text.Json.JsonSerializer.Serialize(Server.Services.GetRequiredService<Store>().Bookings));
        }

        [Fact]
        public async Task Settings_and_policies_are_saved_and_read()
        {
            var deposit = Get<IDepositSettingService>();
            Assert.Equal("success", (await deposit.SaveDepositSetting(new DepositSettingDto { IsRequiredDeposit = true, RequiredDepositPercentage = 35 })).Status);
            Assert.Equal(35, (await deposit.FindDepositSetting()).RequiredDepositPercentage);

            var email = Get<IEmailTemplateService>();
            Assert.True(await email.UpdateEmailTemplate(new EmailTemplateDto { Body = "<p>Hi</p>" }));
            Assert.Equal("<p>Hi</p>", (await email.GetEmailTemplate()).Body);

            var policies = Get<IPolicyService>();
            var policy = await policies.AddPolicy(new PolicyDto { Title = "Refunds", Detail = "<p>None</p>" });
            policy.Detail = "<p>Within 7 days</p>";
            Assert.True(await policies.UpdatePolicy(policy));
            Assert.Equal("<p>Within 7 days</p>", (await policies.FindPolicyById(policy.Id)).Detail);
            // Three: the one added here plus the two the server starts with.
            Assert.Equal(3, (await policies.GetPolicies()).Count);
        }

        [Fact]
        public async Task The_catalogue_is_added_to_edited_and_listed()
        {
            var image = new ImageFileDto { base64data = "AAEC", contentType = "image/png", fileName = "a.png" };
            var packages = Get<IServicePackageService>();
            var package = await packages.AddServicePackages(new AddServicePackageRequestDto { Name = "Tyres", Image1 = image, Image2 = image, Sequence = 3 });
            await packages.UpdateServicePackages(new EditServicePackageRequestDto { Id = package.Id, Name = "Wheels", Sequence = 3 });
            var read = await packages.FindServicePackageById(package.Id);
            // Images are stored as data URLs built from the content type and base64 data; the
            // update without images leaves ImagePath1 unchanged.
            Assert.Equal(("Wheels", "data:image/png;base64,AAEC"), (read.Name, read.ImagePath1));

            var types = Get<IPackageTypeService>();
            var type = await types.AddPackageType(new AddPackageTypeRequestDto { ServicePackageId = package.Id, Name = "SUV" });
            await types.UpdatePackageType(new EditPackageTypeRequestDto { Id = type.Id, ServicePackageId = package.Id, Name = "4WD" });
            Assert.Equal("4WD", Assert.Single(await types.GetPackageTypesByServicePackageId(package.Id)).Name);

            var services = Get<IServiceService>();
            var service = await services.AddService(new AddServiceRequestDto { ServicePackageId = package.Id, PackageTypeId = type.Id, Name = "Rotation" });
            await services.UpdateService(new AddServiceRequestDto { Id = service.Id, ServicePackageId = package.Id, PackageTypeId = type.Id, Name = "Rotation", Details = "<p>All four</p>" });
            var items = Get<IServiceItemService>();
            var item = await items.AddServiceItem(new AddServiceItemRequestDto { ServiceId = service.Id, Name = "Standard", Price = 40, WorkHours = 1, Image = image });
            await items.UpdateServiceItem(new EditServiceItemRequestDto { Id = item.Id, ServiceId = service.Id, Name = "Standard", Price = 45, WorkHours = 1 });

            var listed = Assert.Single(await services.GetServicesByServicePackageIdAndPackageTypeId(package.Id, type.Id));
            Assert.Equal("<p>All four</p>", listed.Details);
            Assert.Equal((45m, "data:image/png;base64,AAEC"), (listed.ServiceItems.Single().Price, listed.ServiceItems.Single().ImagePath));
            // The service has a type, so it is not among the untyped services.
            Assert.Empty(await services.GetServicesByServicePackageIdWithoutPackage(package.Id));
            Assert.Equal("Rotation", Assert.Single((await types.FindPackageTypeByIdWithChilds(type.Id)).Services).Name);
            // Adding an item to a service id that does not exist, here 999, throws.
            await Assert.ThrowsAsync<Exception>(() => items.AddServiceItem(new AddServiceItemRequestDto { ServiceId = 999, Name = "None" }));
        }
    }
}
