// Stand-in for the game's server (time, winning deal, daily deal, win report), serving on
// loopback. The game's URLs stay as written: the WWW stand-in sends them here through its proxy
// setting, in absolute form, and only the path and query are read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class GameServer
{
    /// <summary>
    /// Win reports received by /save-with-type, as "type json".
    /// </summary>
    public static readonly List<string> Reports = new List<string>();

    public static int Main(string[] args)
    {
        string url = "http://127.0.0.1:8090";
        string deals = Path.Combine(AppContext.BaseDirectory, "Data");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--urls") url = args[i + 1];
            if (args[i] == "--deals") deals = args[i + 1];
        }
        WebApplication app = Create(url, deals);
        Console.WriteLine("game server on " + url + ", deals from " + deals);
        app.Run();
        return 0;
    }

    /// <summary>
    /// Builds the server; the deals folder holds 1/ and 3/ with one deal file each.
    /// </summary>
    public static WebApplication Create(string url, string deals)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        WebApplication app = builder.Build();
        Random random = new Random();

        app.MapGet("/time", () => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture));
        app.MapGet("/get-with-type", (string type) =>
        {
            string[] files = Deals(deals, type);
            return files.Length == 0 ? Results.NotFound() : Deal(files[random.Next(files.Length)]);
        });
        app.MapGet("/get-everyday", (string date, string type) =>
        {
            DateTime day;
            string[] files = Deals(deals, type);
            if (files.Length == 0 || !DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                return Results.NotFound();
            }
            return Deal(files[(int)(day.Ticks / TimeSpan.TicksPerDay % files.Length)]);
        });
        app.MapPost("/save-with-type", (HttpRequest request) =>
        {
            IFormCollection form = request.ReadFormAsync().Result;
            lock (Reports)
            {
                Reports.Add(form["type"] + " " + form["json"]);
            }
            return Results.Text("ok");
        });
        return app;
    }

    private static string[] Deals(string folder, string type)
    {
        string dir = Path.Combine(folder, type ?? "");
        return Directory.Exists(dir) && (type == "1" || type == "3")
            ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray()
            : new string[0];
    }

    /// <summary>
    /// {"name":"&lt;n&gt;.json","content":"&lt;deal&gt;"}, numbered as the game numbers its bundled
    /// deals: file n is deal n + 1, in ten digits (file 74 is "0000000075.json").
    /// </summary>
    private static IResult Deal(string file)
    {
        int number = int.Parse(Path.GetFileNameWithoutExtension(file), CultureInfo.InvariantCulture) + 1;
        string json = JsonSerializer.Serialize(new Dictionary<string, string>
        {
            { "name", number.ToString("D10", CultureInfo.InvariantCulture) + ".json" },
            { "content", File.ReadAllText(file).Trim() }
        });
        return Results.Text(json, "application/json");
    }
}
