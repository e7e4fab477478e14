/*
 * Starts the WebAssembly client. It mounts App on the element with id app and HeadOutlet after the
 * page's head content, then registers one HttpClient aimed at the host's base address.
 * AddClientServices adds the remaining services before the host is built and run. Every
 * registration must happen before Build, because the service collection is fixed once the host
 * exists.
 */
using SyneRel.Client;
using SyneRel.Client.Services;
using SyneRel.Client.Services.Interfaces;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Blazored.LocalStorage;
using Blazored.Toast;
using Radzen;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// Because the base address is the address the client was served from, relative request paths go
// back to that same origin. In WebAssembly there is only one scope, so this scoped HttpClient acts
// as a single shared instance.
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddClientServices();

await builder.Build().RunAsync();

namespace SyneRel.Client
{
    /// <summary>
    /// Holds the extension method so that Program's setup stays a single call.
    /// </summary>
    public static class ClientServices
    {
        /// <summary>
        /// Everything the pages inject besides the HttpClient: the libraries' services, the sign-in
        /// state, and each service of src/Services against its interface.
        /// </summary>
        public static IServiceCollection AddClientServices(this IServiceCollection services)
        {
            services.AddBlazoredLocalStorage();
            services.AddBlazoredToast();
            services.AddRadzenComponents();
            services.AddAuthorizationCore();
            services.AddCascadingAuthenticationState();
            // Registering AuthStateProvider under the base type lets components that inject
            // AuthenticationStateProvider, such as LoginModal, receive it. The authorization core
            // and the cascading state above then carry its state to the pages.
            services.AddScoped<AuthenticationStateProvider, AuthStateProvider>();
            // Each interface is bound to its implementation per scope, which in WebAssembly means
            // one instance for the whole app. Events such as ICartService's OnCartChange reach
            // every subscriber only because all components share that instance.
            services.AddScoped<IAppointmentScheduleService, AppointmentScheduleService>();
            services.AddScoped<IBookingService, BookingService>();
            services.AddScoped<ICartService, CartService>();
            services.AddScoped<ICustomerAccountService, CustomerAccountService>();
            services.AddScoped<IDepositSettingService, DepositSettingService>();
            services.AddScoped<IEmailTemplateService, EmailTemplateService>();
            services.AddScoped<ILoginService, LoginService>();
            services.AddScoped<IPackageTypeService, PackageTypeService>();
            services.AddScoped<IPolicyService, PolicyService>();
            services.AddScoped<IServiceItemService, ServiceItemService>();
            services.AddScoped<IServicePackageService, ServicePackageService>();
            services.AddScoped<IServiceService, ServiceService>();
            services.AddScoped<ITokenValidationService, TokenValidationService>();
            return services;
        }
    }
}
