// A stand-in for the game's server: the program (dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:3088/) and ServerHost, which starts it in-process.
using System;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public static class Program
    {
        // --urls URL (loopback only; default http://127.0.0.1:3088/), --config FOLDER (the config tables; default found from src/)
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:3088/";
            string config = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls")
                {
                    url = args[++i];
                }
                else if (args[i] == "--config")
                {
                    config = args[++i];
                }
            }
            WebApplication app = ServerHost.Start(url, config);
            Console.WriteLine("Game server stand-in listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }

    public static class ServerHost
    {
        // starts a server with its own empty state on url (port 0: a free port, see app.Urls); refuses a non-loopback url
        public static WebApplication Start(string url, string configFolder = null)
        {
            Uri uri = new Uri(url);
            IPAddress ip;
            if (!uri.IsLoopback && !(IPAddress.TryParse(uri.Host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip)))
            {
                throw new ArgumentException("The game server stand-in listens on loopback only: " + url);
            }
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            WebApplication app = builder.Build();

            string folder = configFolder ?? ConfigFiles.FindFolder();
            Orders orders = new Orders(new State(), folder);
            app.MapGet("/config", () => Results.Text(ConfigFiles.All(folder).ToJsonString(Orders.Json), "application/json", Encoding.UTF8));
            app.MapPost("/{**path}", (HttpContext ctx) => Order(ctx, orders));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static void Stop(WebApplication app)
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        // form field d = base64(UTF-8 JSON {eventname, args}), cookies uid/pid; the answer is base64(UTF-8 JSON)
        private static async Task Order(HttpContext ctx, Orders orders)
        {
            JsonObject request = null;
            if (ctx.Request.HasFormContentType)
            {
                IFormCollection form = await ctx.Request.ReadFormAsync();
                try
                {
                    request = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(form["d"].ToString()))) as JsonObject;
                }
                catch (Exception)
                {
                    request = null;
                }
            }
            if (request == null)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            string order = request["eventname"] == null ? "" : request["eventname"].ToString();
            string baseUrl = ctx.Request.Scheme + "://" + ctx.Request.Host + ctx.Request.PathBase + "/";
            JsonObject answer = orders.Handle(order, request["args"] as JsonObject, ctx.Request.Cookies["uid"], ctx.Request.Cookies["pid"], baseUrl);
            ctx.Response.ContentType = "text/plain";
            await ctx.Response.WriteAsync(Convert.ToBase64String(Encoding.UTF8.GetBytes(answer.ToJsonString(Orders.Json))));
        }
    }
}
