// Replacement for the deal site's server, which can't be had here: it serves on 127.0.0.1 every
// address that the app's services call, computed from a data file. Beside it, a plain stand-in for
// the opt-out service (an ad-tracking service) under /core: it records each device's choice and
// writes the signals it gets to the console.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Stubs
{
    public class Data
    {
        public List<Entry> categories { get; set; }
        public List<Entry> stores { get; set; }
        public List<Entry> tags { get; set; }
        public List<Entry> specialEvents { get; set; }
        public List<string> lists { get; set; }
        public List<Deal> deals { get; set; }
    }

    public class Entry
    {
        public int id { get; set; }
        public string name { get; set; }
        public bool menu { get; set; }
    }

    /// <summary>
    /// A deal as the app reads it, with what the server filters and orders by.
    /// </summary>
    public class Deal : Model.DealDto
    {
        public DateTime end_date { get; set; }
        public int categoryId { get; set; }
        public int storeId { get; set; }
        public List<int> tagIds { get; set; }
    }

    public static class Server
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null };

        /// <summary>
        /// Starts the server on a free port and returns its base address.
        /// </summary>
        public static async Task<string> Start(string dataFile)
        {
            var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile));
            var subscribers = new ConcurrentDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            var optOuts = new ConcurrentDictionary<string, bool>();
            var timeStamp = data.deals.Select(d => d.post_date).DefaultIfEmpty().Max().ToString("yyyyMMddHHmmss");

            var app = Create();

            app.MapGet("/api/deals", (HttpRequest r) =>
            {
                IEnumerable<Deal> deals = data.deals;
                if (Int(r, "categoryId") is int cat) deals = deals.Where(d => d.categoryId == cat);
                if (Int(r, "merchantId") is int store) deals = deals.Where(d => d.storeId == store);
                if (Int(r, "tagId") is int tag) deals = deals.Where(d => d.tagIds.Contains(tag));
                Func<Deal, DateTime> key = r.Query["orderBy"] == "end_date" ? d => d.end_date : d => d.post_date;
                deals = r.Query["orderDesc"] == "0" ? deals.OrderBy(key) : deals.OrderByDescending(key);
                var all = deals.ToList();
                int page = Int(r, "page") ?? 1, size = Int(r, "pageSize") ?? 20;
                return Results.Json(new
                {
                    deals = all.Skip((page - 1) * size).Take(size),
                    MaxDeals = all.Count,
                    TimeStamp = timeStamp,
                }, Json);
            });

            app.MapGet("/search/deal", (HttpRequest r) =>
            {
                string search = r.Query["search"];
                int size = Int(r, "pageSize") ?? 20, index = Int(r, "pageIndex") ?? 0;
                return Results.Json(data.deals.Where(d => Holds(d.name, search)).Skip(index * size).Take(size), Json);
            });

            app.MapGet("/solr/autoSuggestFull", (HttpRequest r) =>
            {
                string term = r.Query["suggestTerm"];
                var keywords = data.deals.SelectMany(d => d.name.ToLower().Split(' ')).Distinct().Where(w => Holds(w, term))
                    .Select(w => new { Label = w, Name = w, Type = "K", TypeId = (int?)null });
                Func<List<Entry>, string, IEnumerable<object>> named = (list, type) => list.Where(e => Holds(e.name, term))
                    .Select(e => new { Label = e.name, Name = e.name, Type = type, TypeId = (int?)e.id });
                return Results.Json(keywords.Concat(named(data.categories, "C")).Concat(named(data.stores, "S")).Concat(named(data.tags, "T")), Json);
            });

            app.MapPost("/newsletter/subscribe", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                string email = form["email"];
                if (!MailAddress.TryCreate(email, out _))
                {
                    return Results.Json(new { validrequest = true, success = false, action = "subscribe", message = new[] { "Please enter a valid email address." } }, Json);
                }

                var exists = !subscribers.TryAdd(email, subscribers.Count + 1);
                var results = data.lists.Select(l => new { list = l, memberid = subscribers[email], userexists = exists });
                return Results.Json(new { validrequest = true, success = true, action = "subscribe", message = new string[0], data = new { results } }, Json);
            });

            Lists(app, "/api/v1/category/GetCategories", "/api/v1/category/GetMenuCategories", data.categories);
            Lists(app, "/api/v1/store/GetStores", "/api/v1/store/GetMenuStores", data.stores);
            Lists(app, null, "/api/v1/tag/GetMenuTags", data.tags);
            Lists(app, null, "/api/v1/specialevent/GetMenuSpecialEvents", data.specialEvents);

            // The opt-out service: the device id is the whole query.
            app.MapGet("/core/check", (HttpRequest r) =>
                Results.Json(optOuts.TryGetValue(Query(r), out var optOut) ? new[] { new { opt_out = optOut } } : new object[0], Json));
            app.MapGet("/core/optin", (HttpRequest r) => optOuts[Query(r)] = false);
            app.MapGet("/core/optout", (HttpRequest r) => optOuts[Query(r)] = true);
            app.MapGet("/core/signal", (HttpRequest r) => Console.WriteLine("signal " + Query(r)));

            return await Listen(app);
        }

        /// <summary>
        /// A web application for 127.0.0.1 at a free port, without logs.
        /// </summary>
        public static WebApplication Create()
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            return builder.Build();
        }

        /// <summary>
        /// Starts the application and returns its base address.
        /// </summary>
        public static async Task<string> Listen(WebApplication app)
        {
            await app.StartAsync();
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        static void Lists(WebApplication app, string all, string menu, List<Entry> entries)
        {
            Func<IEnumerable<Entry>, IResult> list = e => Results.Json(e.Select(x => new { x.id, x.name }), Json);
            if (all != null) app.MapGet(all, () => list(entries));
            app.MapGet(menu, () => list(entries.Where(e => e.menu)));
        }

        static int? Int(HttpRequest r, string name) => int.TryParse(r.Query[name], out var i) ? i : (int?)null;

        static string Query(HttpRequest r) => r.QueryString.Value?.TrimStart('?') ?? "";

        static bool Holds(string text, string part) => !string.IsNullOrEmpty(part) && text.Contains(part, StringComparison.OrdinalIgnoreCase);
    }
}
