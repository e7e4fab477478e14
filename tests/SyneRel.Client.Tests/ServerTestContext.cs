/*
 * Starts an in-process ASP.NET Core server on a loopback port chosen by the OS, and points every
 * scoped HttpClient at it. Derived tests therefore send real HTTP requests, and disposing stops
 * the server before the base context is disposed.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SyneRel.Server;

namespace SyneRel.Client.Tests
{
    /// <summary>The client's services against the stand-in API server, started on a free loopback port.</summary>
    public abstract class ServerTestContext : ClientTestContext
    {
        protected readonly WebApplication Server = StubServer.Build(new[] { "--urls", "http://127.0.0.1:0" });

        protected ServerTestContext()
        {
            Server.StartAsync().GetAwaiter().GetResult();
            // This runs after StartAsync, so Urls holds the bound port instead of 0; the added
            // slash keeps relative request paths under that base.
            Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(Server.Urls.First() + "/") });
        }

        protected T Get<T>() where T : notnull => Services.GetRequiredService<T>();

        protected override void Dispose(bool disposing)
        {
            Server.StopAsync().GetAwaiter().GetResult();
            base.Dispose(disposing);
        }
    }
}
