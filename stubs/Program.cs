// The start: the server replacement over stubs/data.json (or the data file named on the command
// line), the platform stand-in, then the app; prints the first screen as text once the Home feed
// has loaded, and exits non-zero when the feed shows an error.
using System;
using System.IO;
using System.Linq;
using Configuration;
using SellaTia;
using Xamarin.Forms;
using ViewModel;

namespace Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dataFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data.json");
            Console.WriteLine("server " + Host.Start(dataFile).Result);

            Platform.Attach();
            var app = new App();
            app.SendStart();

            var page = (ContentPage)((NavigationPage)AppSettings.mainMenuPage.Detail).CurrentPage;
            var feed = (DealRiverViewModel)page.BindingContext;
            Platform.RunUntil(() => !feed.IsLoading && feed.Deals != null || feed.HasErrors, 30000);

            Console.WriteLine();
            Console.WriteLine("== " + page.Title + " ==");
            Console.WriteLine("{0}, sorted by {1}", feed.NumOfDeals, page.FindByName<Label>("sortByLabel").Text);
            if (feed.HasErrors)
                Console.WriteLine(feed.Message);
            foreach (var deal in feed.Deals ?? Enumerable.Empty<Model.DealModel>())
                Console.WriteLine("- {0} | {1} (was {2}) | {3}", deal.Title, deal.FinalPrice, deal.ListPrice, deal.PostDate);

            var menu = (MenuPageViewModel)AppSettings.menuPage.BindingContext;
            Console.WriteLine("menu: " + string.Join(" | ", menu.MenuItems.Select(g => g.Name)));
            return feed.HasErrors || feed.Deals == null ? 1 : 0;
        }
    }
}
