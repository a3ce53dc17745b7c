using System;
using System.IO;
using System.Linq;
using Alterex;
using AlterexServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;

// The tests share static settings (API.HOST, the cache, the connectivity switch).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Alterex.Tests
{
    /// <summary>
    /// The server stand-in (stubs/Server) running in this process on a free port of 127.0.0.1,
    /// started once, on first use, on a fresh HOME; API and GoogleAPI point at it.
    /// </summary>
    public static class LocalServer
    {
        static readonly Lazy<(WebApplication app, string address)> server = new Lazy<(WebApplication, string)>(Start);

        /// <summary>Scheme, host and port, e.g. "http://127.0.0.1:41234".</summary>
        public static string Address => server.Value.address;

        public static Store Store => server.Value.app.Services.GetRequiredService<Store>();

        public static void EnsureStarted() => _ = server.Value;

        static (WebApplication, string) Start()
        {
            var home = Path.Combine(Path.GetTempPath(), "alterex-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);

            var app = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');

            API.HOST = address;
            API.BaseUrl = address + "/api/";
            GoogleAPI.Host = address;
            API.initCache();
            return (app, address);
        }
    }
}
