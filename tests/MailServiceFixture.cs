using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace BackEnd.Tests
{
    /// <summary>
    /// Starts the stand-in mail service on a free loopback port and points Endpoint at it, before
    /// Endpoint is first touched.
    /// </summary>
    public sealed class MailServiceFixture : IDisposable
    {
        public WebApplication Service { get; }
        public JsonNode Data { get; } = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

        public MailServiceFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("MAIL_SERVICE_API", url + "/api/");
            Service = MailService.Program.Build(new[] { "--urls", url });
            Service.StartAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Service.StopAsync().GetAwaiter().GetResult();
        }
    }
}
