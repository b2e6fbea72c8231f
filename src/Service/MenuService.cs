/*
 * Builds the app's navigation menu in memory as an ordered list of groups: Home, Shop by Category,
 * Shop by Store, Shop by Tag, Newsletter, About Us and Legal, and Send Us Feedback. Groups flagged
 * isParent hold child menu items. The others are leaf entries that carry their own TargetType and
 * icon. Nothing is fetched, so the returned task is already complete, and each call returns a new
 * collection with new group and item objects.
 */
namespace Service
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    using Factory;

    using Model;

    using View;

    public class MenuService : IMenuService
    {
        /// <summary>
        /// No await appears in the body, so callers receive a finished task. The order in which
        /// groups are added is the order of the list.
        /// </summary>
        public async Task<ObservableCollection<MenuGroup>> GetMenu()
        {
            var menu = new ObservableCollection<MenuGroup>();
            // A leaf group: isParent is false, so it has no children, and its TargetType and
            // IconSource describe the entry itself. Every group starts with isExpanded false.
            var homeMenu = new MenuGroup
            {
                Name = "Home",
                ShortName = "H",
                isParent = false,
                isExpanded = false,
                TargetType = typeof(DealRiverPage),
                IconSource = "icon_category3",
            };

            menu.Add(homeMenu);

            // The parent groups for category, store and tag carry no TargetType or IconSource of
            // their own; each child item names its target.
            var shopByCat = new MenuGroup
            {
                Name = "Shop by Category",
                ShortName = "C",
                isParent = true,
                isExpanded = false
            };

            menu.Add(shopByCat);

            // Each category entry sets only CatId and targets DealRiverPage. The items keep the
            // order written here, which is not sorted by CatId; for example, 9 comes before 1.
            shopByCat.Add(new MenuItem() { CatId = 9, Title = "Laptops", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 18, Title = "Smartphones", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 22, Title = "TV's, HDTVs & 4K TVs", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 7, Title = "Desktops", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 16, Title = "Storage", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 1, Title = "Computers", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 2, Title = "Electronics", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 6, Title = "Components", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 25, Title = "Tablets", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 10, Title = "Monitors", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 19, Title = "Cameras & Camcorders", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 21, Title = "Gaming", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 3, Title = "Lifestyle & Home", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 5, Title = "Computer Accessories", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 12, Title = "Networking", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 40, Title = "Tools", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 30, Title = "Clothing & Shoes", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 49, Title = "Headphones", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 13, Title = "Printers", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 15, Title = "Software", TargetType = typeof(DealRiverPage) });
            shopByCat.Add(new MenuItem() { CatId = 27, Title = "Appliances & Kitchen", TargetType = typeof(DealRiverPage) });

            var shopByStore = new MenuGroup
            {
                Name = "Shop by Store",
                ShortName = "S",
                isParent = true,
                isExpanded = false
            };

            menu.Add(shopByStore);

            // Store entries set only StoreId. Category, store and tag entries all share
            // DealRiverPage, so the id that is set is what separates one kind of entry from
            // another.
            shopByStore.Add(new MenuItem() { StoreId = 1, Title = "Amazon", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 16, Title = "AT&T Wireless", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 42, Title = "B&H Photo Video", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 863, Title = "cdkeys", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 902, Title = "DailySteals", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 4, Title = "Dell", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 33, Title = "Dell Small Business", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 20, Title = "eBay", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 264, Title = "Groupon", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 8, Title = "HP", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 7, Title = "Lenovo", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 114, Title = "Microsoft Store", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 1081, Title = "PCMag Shop", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 330, Title = "Sprint", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 19, Title = "T-Mobile", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 771, Title = "TorGuard", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 336, Title = "Verizon Wireless", TargetType = typeof(DealRiverPage) });
            shopByStore.Add(new MenuItem() { StoreId = 10, Title = "Walmart", TargetType = typeof(DealRiverPage) });

            var shopByTag = new MenuGroup
            {
                Name = "Shop by Tag",
                ShortName = "T",
                isParent = true,
                isExpanded = false
            };

            menu.Add(shopByTag);

            // Tag entries set only TagId; this group holds three items.
            shopByTag.Add(new MenuItem() { Title = "Core i5 Laptops", TargetType = typeof(DealRiverPage), TagId = 31, });
            shopByTag.Add(new MenuItem() { Title = "Core i7 Laptops", TargetType = typeof(DealRiverPage), TagId = 32 });
            shopByTag.Add(new MenuItem() { Title = "Editor's Choice", TargetType = typeof(DealRiverPage), TagId = 66 });

            // A leaf entry like Home, but it targets NewsletterPage and has its own icon.
            var newsLetter = new MenuGroup
            {
                Name = "Newsletter",
                ShortName = "N",
                TargetType = typeof(NewsletterPage),
                isParent = false,
                isExpanded = false,
                IconSource = "icon_email_open",
            };

            menu.Add(newsLetter);

            // Unlike the other parent groups, this one has an IconSource. Its children are link
            // and settings entries rather than deal listings.
            var aboutMenu = new MenuGroup
                                {
                                    Name = "About Us and Legal",
                                    ShortName = "A",
                                    isParent = true,
                                    isExpanded = false,
                                    IconSource = "icon_tag_tb",
                                };

            menu.Add(aboutMenu);

            // Link entries use typeof(string) as TargetType together with a Url, so TargetType
            // here marks a link rather than naming a page type.
            aboutMenu.Add(new MenuItem()
                              {
                                  Title = "Privacy Policy",
                                  TargetType = typeof(string),
                                  Url = "https://www.publisher.example/privacy-policy"
                              });

            aboutMenu.Add(new MenuItem()
                              {
                                  Title = "Terms of Use",
                                  TargetType = typeof(string),
                                  Url = "https://www.publisher.example/terms-of-use"
                              });

            // This child has no Url and targets SettingsPage directly, like the page entries
            // elsewhere.
            aboutMenu.Add(new MenuItem()
                              {
                                  Title = "AdChoices",
                                  TargetType = typeof(SettingsPage)
                              });

            // TargetType holds the IEmailService interface type rather than a page, so code that
            // reads TargetType across the menu can't assume a Page subclass.
            var feedbackMenu = new MenuGroup
            {
                Name = "Send Us Feedback",
                ShortName = "F",
                TargetType = typeof(IEmailService),
                isParent = false,
                isExpanded = false,
                IconSource = "icon_email",
            };

            menu.Add(feedbackMenu);

            // Seven groups in all: four parents with 21, 18, 3 and 3 children, and three leaves.
            return menu;
        }
    }
}
