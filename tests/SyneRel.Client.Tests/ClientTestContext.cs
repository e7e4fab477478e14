/*
 * Tests set canned answers with Answer, keyed by method and path, put values in local storage with
 * Store or SignIn, then render components. Every request goes into Requests with its body, and a
 * route with no answer returns 404.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using SyneRel.Client;
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Tests
{
    /// <summary>
    /// The client's services as Program.cs joins them, over an HttpClient whose handler answers
    /// the routes a test sets, and local storage answered through bunit's JS interop.
    /// </summary>
    public abstract class ClientTestContext : BunitContext
    {
        /// <summary>
        /// Keys look like "GET /api/policies", since the handler builds them from the method and
        /// absolute path; query strings play no part.
        /// </summary>
        protected readonly Dictionary<string, Func<HttpRequestMessage, HttpResponseMessage>> Routes = new();
        protected readonly List<(string Route, string? Body)> Requests = new();

        protected ClientTestContext()
        {
            // In loose mode an unset JS call gives a default value instead of throwing, so reading
            // a key never stored comes back empty.
            JSInterop.Mode = JSRuntimeMode.Loose;
            // bunit's placeholders give way to the program's own authorization.
            Services.RemoveAll<IAuthorizationService>();
            Services.RemoveAll<IAuthorizationPolicyProvider>();
            Services.AddClientServices();
            Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
            // The handler reads the test's live Routes, so answers added after the services are
            // built still apply.
            Services.AddScoped(_ => new HttpClient(new Handler(this)) { BaseAddress = new Uri("http://localhost/") });
        }

        protected void Answer(string route, object? value, HttpStatusCode status = HttpStatusCode.OK) =>
            Routes[route] = _ => new HttpResponseMessage(status) { Content = JsonContent.Create(value) };

        /// <summary>
        /// Local storage is read as a JSON string through localStorage.getItem, so the value is
        /// serialized here.
        /// </summary>
        protected void Store(string key, object value) =>
            JSInterop.Setup<string>("localStorage.getItem", key).SetResult(JsonSerializer.Serialize(value));

        /// <summary>An "auth" token pair as the API issues it, for a user of the given access type.</summary>
        protected Guid SignIn(string accessType, DateTime expires)
        {
            var id = Guid.NewGuid();
            var claims = new[] { new Claim("name", "Site Admin"), new Claim("id", id.ToString()), new Claim("accessType", accessType) };
            // The token is written without signing credentials; a past expires time gives an
            // expired token.
            Store("auth", new TokenDto { AccessToken = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims, expires: expires)), RefreshToken = "refresh" });
            return id;
        }

        private class Handler(ClientTestContext test) : HttpMessageHandler
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var route = $"{request.Method} {request.RequestUri!.AbsolutePath}";
                test.Requests.Add((route, request.Content is null ? null : await request.Content.ReadAsStringAsync(cancellationToken)));
                // Each request gets the response of the answer registered for its route.
                return test.Routes.TryGetValue(route, out var answer) ? answer(request) : new HttpResponseMessage(HttpStatusCode.NotFound);
            }
        }
    }
}
