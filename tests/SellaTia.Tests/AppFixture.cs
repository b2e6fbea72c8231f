using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Configuration;
using Model;
using SellaTia;
using View.Menu;
using ViewModel;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SellaTia.Tests
{
    /// <summary>
    /// Starts the server replacement over data made here and the platform stand-in, once, as the
    /// start does; records what the app and the stand-ins write to the console.
    /// </summary>
    public class AppFixture
    {
        public static readonly Recorder Console = new Recorder();
        public static string Url;

        public AppFixture()
        {
            if (Url != null)
                return;
            System.Console.SetOut(Console);
            var file = Path.Combine(Path.GetTempPath(), "sellatia-tests-" + Guid.NewGuid() + ".json");
            File.WriteAllText(file, MakeData());
            Url = Stubs.Host.Start(file).Result;
        }

        /// <summary>
        /// 45 deals: a Laptop (category 9), Phone (18) or Television (22) deal by id % 3, at Amazon
        /// (1) when the id is even and Walmart (10) when odd, Editor's Choice (66) each fifth; posted
        /// in id order, ending in another order.
        /// </summary>
        static string MakeData()
        {
            var kinds = new[] { "Laptop", "Phone", "Television" };
            var cats = new[] { 9, 18, 22 };
            var start = new DateTime(2026, 12, 1);
            var deals = Enumerable.Range(1, 45).Select(i => new
            {
                id = i, name = $"{kinds[i % 3]} deal #{i}", slug = "deal-" + i,
                outbound_url = $"https://www.fenbevan.com/jump/{i}?deal={i}&device=web&source=web&version=0",
                final_price = $"${i}.99", list_price = $"${i + 10}.99", post_date = start.AddHours(i),
                end_date = EndDay(i), description = "<p>A deal</p>", categoryId = cats[i % 3],
                storeId = i % 2 == 0 ? 1 : 10, tagIds = i % 5 == 0 ? new[] { 66 } : new int[0],
            });
            object Entry(int id, string name, bool menu = true) => new { id, name, menu };
            return JsonSerializer.Serialize(new
            {
                categories = new[] { Entry(9, "Laptops"), Entry(18, "Smartphones"), Entry(22, "TVs"), Entry(100, "Office", false) },
                stores = new[] { Entry(1, "Amazon"), Entry(10, "Walmart") },
                tags = new[] { Entry(66, "Editor's Choice"), Entry(90, "Refurbished", false) },
                specialEvents = new[] { Entry(1, "Black Friday") },
                lists = new[] { "daily", "weekly" },
                deals,
            });
        }

        public static DateTime EndDay(int id) => new DateTime(2026, 12, 1).AddDays(id * 7 % 45);
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    public class Recorder : TextWriter
    {
        readonly StringBuilder _text = new StringBuilder();

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            lock (_text) _text.Append(value);
        }

        public override void Write(string value)
        {
            lock (_text) _text.Append(value);
        }

        public int Mark()
        {
            lock (_text) return _text.Length;
        }

        public string Since(int mark)
        {
            lock (_text) return _text.ToString(mark, _text.Length - mark);
        }
    }

    /// <summary>
    /// Starts the app as the platform does, and reads and drives its pages.
    /// </summary>
    public static class Phone
    {
        public const string Udid = "stub-device-1";

        public static MainMenuPage Start()
        {
            Stubs.Platform.Attach();
            AuthUserSettings.IsOptId = null;
            AuthUserSettings.PageCategoryID = AuthUserSettings.PageStoreID = AuthUserSettings.PageTagID = null;
            new App().SendStart();
            WaitLoaded(Detail);
            return AppSettings.mainMenuPage;
        }

        public static Page Detail => ((NavigationPage)AppSettings.mainMenuPage.Detail).CurrentPage;

        public static DealRiverViewModel Feed(Page page) => (DealRiverViewModel)page.BindingContext;

        public static void WaitLoaded(Page page) =>
            WaitFor(() => !Feed(page).IsLoading && (Feed(page).Deals != null || Feed(page).HasErrors));

        /// <summary>
        /// Runs the app's main-thread work until done() holds, for ten seconds at most.
        /// </summary>
        public static void WaitFor(Func<bool> done) => Assert.True(Stubs.Platform.RunUntil(done, 10000), "timed out");

        public static List<int> Ids(Page page) =>
            ((IEnumerable<DealModel>)page.FindByName<ListView>("dealList").ItemsSource)?.Select(d => d.Id).ToList() ?? new List<int>();

        public static void Tap(Xamarin.Forms.View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
    }
}
