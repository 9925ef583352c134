// Stand-in of the apps' backend and of their sign-in provider, on loopback only. Run it with
// `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`, or start it in-process with
// StubServer.Start("http://127.0.0.1:0") (a free port) and read BaseAddress.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Stubs.Server
{
    /// <summary>
    /// One running server with its own data (data.json loaded afresh), signing key and tokens.
    /// </summary>
    public sealed class StubServer : IAsyncDisposable, IDisposable
    {
        #region Properties
        /// <summary>
        /// The address it listens on, e.g. "http://127.0.0.1:5080" (no trailing slash): both the
        /// service URL and the authority the apps are pointed at.
        /// </summary>
        public string BaseAddress { get; }

        /// <summary>
        /// The in-memory data: what the endpoints return and what the apps saved.
        /// </summary>
        public DataStore Store { get; }

        private readonly WebApplication app;
        #endregion

        #region Start and stop
        private StubServer(WebApplication app, DataStore store)
        {
            this.app = app;
            Store = store;
            BaseAddress = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
        }

        public static StubServer Start(string url = "http://127.0.0.1:0")
        {
            return StartAsync(url).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Starts a server on the loopback URL given (port 0 picks a free port).
        /// </summary>
        public static async Task<StubServer> StartAsync(string url = "http://127.0.0.1:0")
        {
            var uri = new Uri(url);
            if (!uri.IsLoopback)
                throw new ArgumentException("The stub server listens on loopback addresses only: " + url);

            // No configuration file watching: a test process may start many servers.
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                Args = new[] { "--hostBuilder:reloadConfigOnChange=false" }
            });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();

            var store = DataStore.Load();
            var identity = new IdentityProvider(store);
            app.Use((context, next) => AuthorizeApiCallAsync(context, next, store, identity));
            identity.Map(app);
            CommonEndpoints.Map(app, store);
            CoachEndpoints.Map(app, store);
            PlayerEndpoints.Map(app, store);

            await app.StartAsync();
            return new StubServer(app, store);
        }

        public Task StopAsync()
        {
            return app.StopAsync();
        }

        public async ValueTask DisposeAsync()
        {
            await app.DisposeAsync();
        }

        public void Dispose()
        {
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
        #endregion

        /// <summary>
        /// Every /api call needs an access token of this server: in the Authorization header, or as
        /// access_token on the file and scheme URLs. The Coach's and the Player's paths take only
        /// their app's account. The calls then run one at a time over the store.
        /// </summary>
        private static async Task AuthorizeApiCallAsync(HttpContext context, Func<Task> next, DataStore store, IdentityProvider identity)
        {
            string path = context.Request.Path.Value ?? string.Empty;
            if (!path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
            {
                await next();
                return;
            }

            bool fileUrl = path.Equals("/api/Files/Get", StringComparison.OrdinalIgnoreCase) || path.EndsWith("/Training/GetScheme", StringComparison.OrdinalIgnoreCase);
            var account = identity.Authenticate(context.Request, fileUrl);
            if (account == null)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                context.Response.Headers.WWWAuthenticate = "Bearer";
                return;
            }
            if ((path.StartsWith("/api/Coach/", StringComparison.OrdinalIgnoreCase) && !account.IsCoach) ||
                (path.StartsWith("/api/Player/", StringComparison.OrdinalIgnoreCase) && !account.IsPlayer))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                return;
            }

            context.Items[typeof(Account)] = account;
            await store.Gate.WaitAsync();
            try
            {
                await next();
            }
            finally
            {
                store.Gate.Release();
            }
        }

        public static async Task Main(string[] args)
        {
            string url = "http://127.0.0.1:5080";
            int index = Array.IndexOf(args, "--urls");
            if (index >= 0 && index + 1 < args.Length)
                url = args[index + 1];

            await using (var server = await StartAsync(url))
            {
                Console.WriteLine("Stub server listening on " + server.BaseAddress + " (Ctrl+C stops it)");
                await server.app.WaitForShutdownAsync();
            }
        }
    }
}
