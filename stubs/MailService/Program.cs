// Stand-in for the mail service that HybridMailApp.DAL talks to (it can't be had here). It answers the
// addresses that Endpoint names under /api/, from data.json beside it; tokens and jobs live in memory.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace MailService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplication app = WebApplication.CreateBuilder(args).Build();
            JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var tokens = new ConcurrentDictionary<string, JsonNode>();
            var jobs = new ConcurrentDictionary<int, JsonObject>();
            int lastJobId = 0;

            JsonNode Organisation(int id) => data["Organisations"].AsArray().FirstOrDefault(o => (int)o["Id"] == id);

            // The signed-in user that the request's bearer token names, or null.
            JsonNode SignedIn(HttpRequest request)
            {
                string header = request.Headers.Authorization.ToString();
                return header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out JsonNode user) ? user : null;
            }

            app.MapPost("/api/Users/authenticate", (JsonObject login) =>
            {
                JsonNode user = data["Users"].AsArray().FirstOrDefault(u =>
                    (string)u["Email"] == (string)login["Email"] && (string)u["Password"] == (string)login["PasswordHash"]);
                if (user == null)
                    return Results.Problem(statusCode: 401);
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = user;
                return Results.Text(token);
            });

            app.MapPost("/api/Users/UserID", (HttpRequest request) =>
            {
                JsonNode user = SignedIn(request);
                return user == null ? Results.Problem(statusCode: 401) : Results.Json(new
                {
                    id = (string)user["Id"],
                    firstName = (string)user["FirstName"],
                    lastName = (string)user["LastName"],
                    organisationId = (int)user["OrganisationId"]
                });
            });

            app.MapPost("/api/Rules", (HttpRequest request) =>
            {
                JsonNode user = SignedIn(request);
                return user == null ? Results.Problem(statusCode: 401) : Results.Json(new JsonObject { ["Rules"] = Organisation((int)user["OrganisationId"])["Rules"].DeepClone() });
            });

            app.MapPost("/api/Jobs/JobData", (HttpRequest request, JsonObject job) =>
            {
                if (SignedIn(request) == null)
                    return Results.Problem(statusCode: 401);
                int jobId = Interlocked.Increment(ref lastJobId);
                job["JobId"] = jobId;
                jobs[jobId] = job;
                return Results.Json(job);
            });

            // The file part comes first, then the user id and the job id as unnamed parts.
            app.MapPost("/api/Jobs/File", async (HttpRequest request) =>
            {
                if (SignedIn(request) == null)
                    return Results.Problem(statusCode: 401);
                var reader = new MultipartReader(HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value, request.Body);
                MultipartSection filePart = await reader.ReadNextSectionAsync();
                string fileName = Path.GetFileName(filePart.GetContentDispositionHeader().FileName.Value.Trim('"'));
                byte[] bytes;
                using (var buffer = new MemoryStream())
                {
                    await filePart.Body.CopyToAsync(buffer);
                    bytes = buffer.ToArray();
                }
                await (await reader.ReadNextSectionAsync()).ReadAsStringAsync();
                string jobId = await (await reader.ReadNextSectionAsync()).ReadAsStringAsync();
                if (!int.TryParse(jobId, out int id) || !jobs.ContainsKey(id))
                    return Results.NotFound();
                string folder = Path.Combine(AppContext.BaseDirectory, "uploads", id.ToString());
                Directory.CreateDirectory(folder);
                await File.WriteAllBytesAsync(Path.Combine(folder, fileName), bytes);
                return Results.Ok();
            });

            app.MapGet("/api/Values/GetPapersizes", () => Results.Json(data["PaperSizes"]));
            app.MapGet("/api/Values/GetPaperweights", () => Results.Json(data["Paperweights"]));
            app.MapGet("/api/Values/GetEnvelopes", () => Results.Json(data["Envelopes"]));

            app.MapGet("/api/Users/OrgString/{email}", (string email) =>
            {
                JsonNode user = data["Users"].AsArray().FirstOrDefault(u => (string)u["Email"] == email);
                return user == null ? Results.NotFound() : Results.Text((string)Organisation((int)user["OrganisationId"])["OrgString"]);
            });

            app.MapGet("/api/Theme/GetTheme", (int organisationId) =>
            {
                JsonNode theme = Organisation(organisationId)?["Theme"];
                return theme == null ? Results.NotFound() : Results.Json(theme);
            });

            return app;
        }
    }
}
