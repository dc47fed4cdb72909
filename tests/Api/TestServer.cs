using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;

namespace Soldera.Tests
{
    /// <summary>
    /// The replacement web API, started in-process on a free loopback port with the given data.
    /// </summary>
    public sealed class TestServer : IAsyncDisposable
    {
        private WebApplication app;
        private string dataFile;

        /// <summary>The address to give the clients, e.g. "http://127.0.0.1:41234".</summary>
        public string Url { get; private set; }

        public static async Task<TestServer> StartAsync(string json)
        {
            var server = new TestServer { dataFile = Path.GetTempFileName() };
            File.WriteAllText(server.dataFile, json);
            server.app = Soldera.ReplacementApi.ReplacementApi.Build(server.dataFile, "http://127.0.0.1:0");
            await server.app.StartAsync();
            server.Url = server.app.Urls.First();
            return server;
        }

        public async ValueTask DisposeAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
            File.Delete(dataFile);
        }
    }
}
