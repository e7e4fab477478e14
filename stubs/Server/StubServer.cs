// Part of the stand-in for the program's API server: the host, and each route the client's services call.
using System.Reflection;
using SyneRel.Model.Dtos;

namespace SyneRel.Server
{
    public static partial class StubServer
    {
        /// <summary>
        /// The API on the client's own origin, serving the client too. It binds only to what
        /// --urls names.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseStaticWebAssets();
            builder.Services.AddSingleton(Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            builder.Services.AddSingleton<Tokens>();

            var app = builder.Build();
            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                // One request at a time on the store.
                await gate.WaitAsync();
                try { await next(); } finally { gate.Release(); }
            });
            app.UseBlazorFrameworkFiles();
            app.UseStaticFiles();

            var store = app.Services.GetRequiredService<Store>();
            var tokens = app.Services.GetRequiredService<Tokens>();
            var api = app.MapGroup("/api");
            MapAccounts(api, store, tokens, app.Configuration);
            MapBookings(api, store);
            MapSettings(api, store);
            MapCatalogue(api, store);

            app.MapFallbackToFile("index.html");
            return app;
        }

        private static void CopyPersonalInformation(PersonalInformationDto from, PersonalInformationDto to)
        {
            foreach (var property in typeof(PersonalInformationDto).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                property.SetValue(to, property.GetValue(from));
            }
        }

        private static void MapAccounts(RouteGroupBuilder api, Store store, Tokens tokens, IConfiguration configuration)
        {
            Account? byEmail(string? email) => store.Accounts.FirstOrDefault(x => string.Equals(x.Info.Email, email, StringComparison.OrdinalIgnoreCase));

            api.MapPost("/Token/login", (LoginRequestDto model) =>
            {
                var account = byEmail(model.Email);
                return account != null && account.Password == model.Password ? Results.Ok(tokens.Issue(account)) : Results.Unauthorized();
            });
            api.MapPost("/Token/refresh", (TokenDto? model) =>
            {
                var account = store.Accounts.FirstOrDefault(x => x.RefreshToken != null && x.RefreshToken == model?.RefreshToken);
                return account != null ? Results.Ok(tokens.Issue(account)) : Results.Unauthorized();
            });
            api.MapPost("/Token/forgot-password", (ForgotPasswordRequestDto model) =>
            {
                var account = byEmail(model.Email);
                if (account == null)
                {
                    return Results.NotFound(new GenericResponseDto { Status = "error", StatusMessage = "No account uses this email." });
                }
                var forgot = new ForgotPasswordReqDto { Id = Guid.NewGuid(), Email = account.Info.Email, ExpiryDate = DateTime.UtcNow.AddMinutes(configuration.GetValue<int>("ForgotPasswordMinutes")) };
                store.ForgotPasswordRequests.Add(forgot);
                // In place of an email: the id that ValidateForgotPasswordRequest and ResetPassword take.
                Console.WriteLine($"Password reset request for {forgot.Email}: {forgot.Id}");
                return Results.Ok(new GenericResponseDto { Status = "success", StatusMessage = "A password reset link was sent to your email." });
            });
            ForgotPasswordReqDto? validRequest(Guid id) => store.ForgotPasswordRequests.FirstOrDefault(x => x.Id == id && x.ExpiryDate > DateTime.UtcNow);
            api.MapGet("/Token/forgot-password/{id:guid}", (Guid id) => validRequest(id) is { } forgot ? Results.Ok(forgot) : Results.NotFound());

            var accounts = api.MapGroup("/CustomerAccount");
            Account? byId(Guid id) => store.Accounts.FirstOrDefault(x => x.Info.Id == id);
            IResult passwordChanged(Account? account, string? password)
            {
                if (account == null)
                {
                    return Results.NotFound(new ChangePasswordResponseDto { Status = "error", StatusMessage = "Account not found." });
                }
                account.Password = password ?? "";
                return Results.Ok(new ChangePasswordResponseDto { Status = "success", StatusMessage = "Password was changed." });
            }

            accounts.MapPost("", (CustomerRegistrationRequestDto model) =>
            {
                if (string.IsNullOrEmpty(model.Email) || string.IsNullOrEmpty(model.Password))
                {
                    return Results.BadRequest();
                }
                if (byEmail(model.Email) != null)
                {
                    return Results.Conflict();
                }
                var account = new Account { Info = new CustomerAccountDto { Id = Guid.NewGuid() }, Password = model.Password };
                CopyPersonalInformation(model, account.Info);
                store.Accounts.Add(account);
                return Results.Ok(account.Info);
            });
            accounts.MapGet("/{id:guid}", (Guid id) => byId(id) is { } account ? Results.Ok(account.Info) : Results.NotFound());
            accounts.MapPut("", (UpdateCustomerInfoRequestDto model) =>
            {
                var account = byId(model.Id);
                if (account == null)
                {
                    return Results.NotFound();
                }
                CopyPersonalInformation(model, account.Info);
                return Results.Ok(account.Info);
            });
            accounts.MapPut("/change-password", (ChangePasswordRequestDto model) =>
            {
                var account = byId(model.Id);
                return account != null && account.Password != model.CurrentPassword
                    ? Results.BadRequest(new ChangePasswordResponseDto { Status = "error", StatusMessage = "The current password is wrong." })
                    : passwordChanged(account, model.NewPassword);
            });
            accounts.MapGet("", (HttpRequest request) =>
                tokens.IsAdmin(request.Headers.Authorization) ? Results.Ok(store.Accounts.Select(x => x.Info)) : Results.Unauthorized());
            accounts.MapPut("/admin-change-password", (AdminChangePasswordRequestDto model) => passwordChanged(byId(model.Id), model.NewPassword));
            accounts.MapPut("/reset-password", (ForgotPasswordResetDto model) =>
            {
                var forgot = validRequest(model.Id);
                var account = byEmail(forgot?.Email);
                if (forgot == null || account == null)
                {
                    return Results.NotFound(new GenericResponseDto { Status = "error", StatusMessage = "The reset link is unknown or has expired." });
                }
                account.Password = model.NewPassword ?? "";
                store.ForgotPasswordRequests.Remove(forgot);
                return Results.Ok(new GenericResponseDto { Status = "success", StatusMessage = "Password was reset." });
            });
        }

        private static void MapBookings(RouteGroupBuilder api, Store store)
        {
            api.MapPost("/Booking", (BookingRequestDto model) =>
            {
                var booking = new StoredBooking { Id = Guid.NewGuid(), Request = model };
                if (model.CartItems.Count == 0 || store.Bookings.Any(x => x.Request.ScheduledTime < booking.End && model.ScheduledTime < x.End))
                {
                    return Results.BadRequest();
                }
                // The deposit is not charged here: no card number is kept and the deposit stays unpaid.
                model.StripePayment = null;
                store.Bookings.Add(booking);
                return Results.Ok(new BookingDto { Id = booking.Id, ScheduledTime = model.ScheduledTime, Total = model.Total, DepositAmount = model.DepositAmount, IsDepositPaid = booking.IsDepositPaid });
            });
            T history<T>(StoredBooking x) where T : BookingHistoryDto, new() =>
                new() { Id = x.Id, ScheduledTime = x.Request.ScheduledTime, Total = x.Request.Total, DepositAmount = x.Request.DepositAmount };
            api.MapGet("/Booking/history/{customerId:guid}", (Guid customerId) =>
                store.Bookings.Where(x => x.Request.CustomerId == customerId).Select(history<BookingHistoryDto>));
            api.MapGet("/Booking/history/booking/{id:guid}", (Guid id) =>
            {
                var booking = store.Bookings.FirstOrDefault(x => x.Id == id);
                if (booking == null)
                {
                    return Results.NotFound();
                }
                var detail = history<DetailedBookingHistoryDto>(booking);
                detail.CartItems = booking.Request.CartItems;
                detail.VehicleDetails = booking.Request.VehicleDetails;
                detail.PersonalInformation = booking.Request.PersonalInformation;
                detail.Notes = booking.Request.Notes;
                return Results.Ok(detail);
            });
            api.MapGet("/AppointmentSchedule", () =>
                store.Bookings.Where(x => x.End > DateTime.Now).Select(x => new AppointmentScheduleDto { StartTime = x.Request.ScheduledTime, EndTime = x.End }));
        }

        private static void MapSettings(RouteGroupBuilder api, Store store)
        {
            api.MapGet("/DepositSetting", () => store.DepositSetting);
            api.MapPost("/DepositSetting", (DepositSettingDto model) => { store.DepositSetting = model; return true; });
            api.MapGet("/EmailTemplate", () => store.EmailTemplate);
            api.MapPut("/EmailTemplate", (EmailTemplateDto model) => { store.EmailTemplate = model; return true; });

            api.MapPost("/Policy", (PolicyDto model) =>
            {
                model.Id = Store.NextId(store.Policies.Select(x => x.Id));
                store.Policies.Add(model);
                return model;
            });
            api.MapGet("/Policy", () => store.Policies);
            api.MapGet("/Policy/{id:int}", (int id) => store.Policies.FirstOrDefault(x => x.Id == id) is { } policy ? Results.Ok(policy) : Results.NotFound());
            api.MapPut("/Policy", (PolicyDto model) =>
            {
                var index = store.Policies.FindIndex(x => x.Id == model.Id);
                if (index < 0)
                {
                    return Results.NotFound();
                }
                store.Policies[index] = model;
                return Results.Ok(true);
            });
        }
    }
}
