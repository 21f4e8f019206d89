// Stand-in for the dreamlo web leaderboard server (not the real service): it answers the two
// requests the game sends, storing each added entry in memory and listing every entry best first.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class DreamloServer
{
    /// <summary>
    /// A server on 127.0.0.1 at the port given (0 picks a free one). GET /lb/{private}/add/{name}/{score}
    /// stores an entry; GET /lb/{public}/json/ returns them all as the dreamlo reply, with entry always an
    /// array. A name is kept as sent, so "+" stands for a space as the game escapes it.
    /// </summary>
    public static WebApplication build(int port, string privateCode = "YOUR_PRIVATE_CODE", string publicCode = "YOUR_PUBLIC_CODE")
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        var entries = new List<Entry>();

        app.MapGet("/lb/{code}/add/{name}/{score:int}", (string code, string name, int score) =>
        {
            if (code != privateCode) return Results.NotFound();
            lock (entries) entries.Add(new Entry(name, score, DateTime.UtcNow.ToString("M/d/yyyy h:mm:ss tt")));
            return Results.Text("OK");
        });

        app.MapGet("/lb/{code}/json", (string code) =>
        {
            if (code != publicCode) return Results.NotFound();
            Entry[] best;
            lock (entries) best = entries.OrderByDescending(e => e.score).ToArray();
            return Results.Json(new { dreamlo = new { leaderboard = new { entry = best } } });
        });
        return app;
    }

    public record Entry(string name, int score, string date);
}
