/*
 * Drives the app one user task per test against the fixture's server: each test calls Start or
 * builds a page, then taps, scrolls, types or pulls through Xamarin.Forms controller calls and
 * waits with WaitFor until the view models settle. Tests that need a broken connection point
 * AuthUserSettings.TbUrl at an unreachable local port and put AppFixture.Url back in finally,
 * because every test in the collection shares that setting. Links opened, shares, analytics events
 * and signals are checked in the text written to AppFixture.Console between a Mark and Since.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Configuration;
using Model;
using Service;
using Util;
using View;
using ViewModel;
using Xamarin.Forms;
using Xunit;
using static SellaTia.Tests.Phone;

namespace SellaTia.Tests
{
    /// <summary>
    /// One test a job, through the app as it starts and joins its pages.
    /// </summary>
    [Collection("app")]
    public class JobTests
    {
        /// <summary>
        /// Ids 45 down to 1: deals are posted an hour apart in id order, so the Home feed is
        /// expected to list the highest id first.
        /// </summary>
        static readonly IEnumerable<int> NewestFirst = Enumerable.Range(1, 45).Reverse();

        [Fact]
        public void Start_lists_the_first_page_most_recent_first_and_the_menu_groups()
        {
            Start();

            Assert.Equal("Home", Detail.Title);
            // A page holds 40 deals, so the first page is ids 45 through 6, while the count label
            // reports all 45 deals on the server.
            Assert.Equal(NewestFirst.Take(40), Ids(Detail));
            Assert.Equal("45 items", Feed(Detail).NumOfDeals);
            var menu = (MenuPageViewModel)AppSettings.menuPage.BindingContext;
            // Group names and their order as the menu view model builds them; the side menu test
            // finds groups by these names.
            Assert.Equal(new[] { "Home", "Shop by Category", "Shop by Store", "Shop by Tag", "Newsletter", "About Us and Legal", "Send Us Feedback" },
                menu.MenuItems.Select(g => g.Name));
        }

        [Fact]
        public void Infinite_scroll_loads_the_next_page_after_the_first_and_retries_a_failed_one()
        {
            Start();
            var list = Detail.FindByName<ListView>("dealList");

            // A closed local port makes the next-page load fail, and HasErrors must come up before
            // the address is restored.
            AuthUserSettings.TbUrl = "http://127.0.0.1:1";
            try
            {
                // Row 39 is the last of the first 40 rows, and its appearing is what asks for page
                // two.
                list.SendCellAppearing(list.TemplatedItems[39]);
                WaitFor(() => !Feed(Detail).IsLoading && Feed(Detail).HasErrors);
            }
            finally
            {
                AuthUserSettings.TbUrl = AppFixture.Url;
            }
            // Showing the same last row again after the failure must retry page two rather than
            // give up.
            list.SendCellAppearing(list.TemplatedItems[39]);

            WaitFor(() => Ids(Detail).Count == 45);
            // Page two adds ids 5 to 1 below the first page, giving all 45 newest first.
            Assert.Equal(NewestFirst, Ids(Detail));
        }

        [Fact]
        public void Pull_to_refresh_reloads_page_one()
        {
            Start();
            var list = Detail.FindByName<ListView>("dealList");
            // Page two is loaded first, so the refresh is seen to drop it and go back to the first
            // 40.
            list.SendCellAppearing(list.TemplatedItems[39]);
            WaitFor(() => Ids(Detail).Count == 45);

            // The mark limits the analytics check to text written after the pull.
            var mark = AppFixture.Console.Mark();
            list.SendRefreshing();

            WaitFor(() => !list.IsRefreshing && Ids(Detail).Count == 40);
            Assert.Equal(NewestFirst.Take(40), Ids(Detail));
            // The event text may be written after the list settles, so it is waited for rather
            // than read once.
            WaitFor(() => AppFixture.Console.Since(mark).Contains("analytics event: Internal Action / Deal River / Pull Down to Refresh"));

            AuthUserSettings.TbUrl = "http://127.0.0.1:1";
            try
            {
                list.SendRefreshing();

                WaitFor(() => !list.IsRefreshing && Feed(Detail).HasErrors);
                // A failed refresh shows the connection message but keeps the 40 deals already
                // listed.
                Assert.Equal("No Internet Connection. Please find a stronger signal and swipe down to refresh deals.", Feed(Detail).Message);
                Assert.Equal(NewestFirst.Take(40), Ids(Detail));
            }
            finally
            {
                AuthUserSettings.TbUrl = AppFixture.Url;
            }
        }

        [Fact]
        public void Sorting_by_ending_soon_lists_by_end_date()
        {
            Start();

            // Index 1 of the sort picker is Ending Soon, and changing it reloads the feed.
            Detail.FindByName<Picker>("sortList").SelectedIndex = 1;

            WaitLoaded(Detail);
            // EndDay gives id*7 % 45 days, distinct for ids 1 to 45, so the order is unique: id 45
            // ends first (0 days), then id 13 (91 % 45 = 1), then id 26 (182 % 45 = 2), and so on.
            Assert.Equal(Enumerable.Range(1, 45).OrderBy(AppFixture.EndDay).Take(40), Ids(Detail));
            Assert.Equal("Ending Soon", Detail.FindByName<Label>("sortByLabel").Text);
        }

        [Fact]
        public void Side_menu_opens_groups_feeds_pages_links_and_feedback()
        {
            var main = Start();
            var list = (ListView)AppSettings.menuPage.Content;
            var menu = (MenuPageViewModel)AppSettings.menuPage.BindingContext;
            MenuGroup Group(string name) => menu.MenuItems.First(g => g.Name == name);
            // A group opens or closes on a tap of its header cell's view, found by the group's
            // index in MenuItems.
            void TapGroup(string name) => Tap(((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(menu.MenuItems.IndexOf(Group(name))).HeaderContent).View);
            void TapEntry(string group, string title)
            {
                TapGroup(group);
                // Rows are tapped by group index and entry index; the group is opened first so
                // that its entries exist, since a closed group is empty.
                list.NotifyRowTapped(menu.MenuItems.IndexOf(Group(group)), Group(group).ToList().FindIndex(e => e.Title == title));
            }
            List<int> Feed(string title)
            {
                // The title is checked before waiting, so a tap that opened the wrong page fails
                // here.
                Assert.Equal(title, Detail.Title);
                WaitLoaded(Detail);
                return Ids(Detail);
            }

            TapGroup("Shop by Category");
            // Opening fills the category group and a second tap empties it, so group headers
            // toggle.
            Assert.Equal(21, Group("Shop by Category").Count);
            TapGroup("Shop by Category");
            Assert.Empty(Group("Shop by Category"));

            // The drawer is shown first to prove that picking an entry hides it and closes the
            // group.
            main.IsPresented = true;
            TapEntry("Shop by Category", "Laptops");
            // Category 9 holds the deals whose id % 3 is 0.
            Assert.All(Feed("Laptops"), id => Assert.Equal(0, id % 3));
            Assert.False(main.IsPresented);
            Assert.Empty(Group("Shop by Category"));
            TapEntry("Shop by Store", "Amazon");
            // Store 1 holds the even ids.
            Assert.All(Feed("Amazon"), id => Assert.Equal(0, id % 2));
            TapEntry("Shop by Tag", "Editor's Choice");
            // Tag 66 marks every fifth id, listed newest first.
            Assert.Equal(new[] { 45, 40, 35, 30, 25, 20, 15, 10, 5 }, Feed("Editor's Choice"));
            TapGroup("Home");
            Assert.Equal(NewestFirst.Take(40), Feed("Home"));

            // Newsletter and Send Us Feedback are groups with no entries, so tapping the header
            // acts at once.
            TapGroup("Newsletter");
            Assert.IsType<NewsletterPage>(Detail);
            TapEntry("About Us and Legal", "AdChoices");
            Assert.IsType<SettingsPage>(Detail);
            var mark = AppFixture.Console.Mark();
            // Entry 0 of About Us and Legal is expected to open the privacy policy link, which
            // shows up in the console text.
            list.NotifyRowTapped(menu.MenuItems.IndexOf(Group("About Us and Legal")), 0);
            TapGroup("Send Us Feedback");
            Assert.Contains("open https://www.publisher.example/privacy-policy", AppFixture.Console.Since(mark));
            Assert.Contains("feedback e-mail", AppFixture.Console.Since(mark));
        }

        [Fact]
        public void Search_from_the_feed_suggests_pushes_results_and_opens_a_store_feed()
        {
            Start();
            var feed = Detail;
            var search = feed.FindByName<SearchBar>("search");
            ((IMenuItemController)feed.ToolbarItems[0]).Activate();
            // The first toolbar item is expected to reveal the search bar.
            Assert.True(search.IsVisible);

            search.Text = "lap";
            // Suggestions arrive after the text changes, so the test waits for a non-empty list
            // before reading labels.
            WaitFor(() => Feed(feed).Suggestions?.Any() == true);
            Assert.Equal(new[] { "Laptops", "laptop" }, Feed(feed).Suggestions.Select(s => s.Label));
            Assert.True(feed.FindByName<ListView>("suggestionList").IsVisible);

            search.Text = "phone";
            // Pressing search on the feed pushes a SearchPage rather than filtering the feed.
            search.OnSearchButtonPressed();
            var page = Assert.IsType<SearchPage>(Detail);
            WaitFor(() => Ids(page).Count == 15);
            // Phone deals are the ids with id % 3 of 1: 1, 4, ... 43, fifteen in all.
            Assert.All(Ids(page), id => Assert.Equal(1, id % 3));

            search.Text = "amaz";
            // The test waits for a suggestion of type S, and tapping row 0 is expected to open the
            // Amazon store feed.
            WaitFor(() => Feed(feed).Suggestions.Any(s => s.Type == "S"));
            feed.FindByName<ListView>("suggestionList").NotifyRowTapped(0);
            Assert.Equal("Amazon", Detail.Title);
            WaitLoaded(Detail);
            // Amazon holds the even ids 2 to 44, 22 deals, which fit on one 40-item page.
            Assert.Equal(22, Ids(Detail).Count);
        }

        [Fact]
        public void Search_page_shows_results_an_empty_result_message_and_pushes_a_tapped_deal()
        {
            Start();
            // The page is built through the view factory so that it gets its bound view model,
            // then pushed onto the current navigation.
            var page = (SearchPage)AppSettings.viewFactory.Resolve<SearchPageViewModel>();
            Detail.Navigation.PushAsync(page);
            var search = page.FindByName<SearchBar>("search");
            var results = (SearchPageViewModel)page.BindingContext;

            search.Text = "nothing like it";
            search.OnSearchButtonPressed();
            WaitFor(() => results.HasErrors);
            // The message puts the period inside the quotes around the keyword.
            Assert.Equal("We couldn't find any search results that matched \n \"nothing like it.\"", results.Message);

            search.Text = "Television";
            search.OnSearchButtonPressed();
            // Television deals are the ids with id % 3 of 2, fifteen of them.
            WaitFor(() => Ids(page).Count == 15);
            // A search with results clears the error left by the empty one.
            Assert.False(results.HasErrors);
            page.FindByName<ListView>("dealList").NotifyRowTapped(0);
            // Row 0 is expected to be deal 2, the lowest Television id.
            Assert.Equal("Television deal #2", Assert.IsType<DealDetailPage>(Detail).Title);
        }

        [Fact]
        public void Deal_detail_opens_the_rewritten_jump_address_and_shares_the_deal_link()
        {
            Start();
            // Row 0 of the Home feed is deal 45, a Laptop deal since 45 % 3 is 0.
            Detail.FindByName<ListView>("dealList").NotifyRowTapped(0);
            var detail = Assert.IsType<DealDetailPage>(Detail);
            var mark = AppFixture.Console.Mark();

            ((StackLayout)detail.Content).Children.OfType<Button>().Single().SendClicked();
            ((IMenuItemController)detail.ToolbarItems[0]).Activate();

            var printed = AppFixture.Console.Since(mark);
            // The stored jump link carries device=web, source=web and version=0, and the button is
            // expected to open it with the app's device, source and version values instead.
            Assert.Contains("open https://www.fenbevan.com/jump/45?deal=45&device=app&source=android&version=1.0", printed);
            // Sharing builds the link from the server address and the slug with share tracking
            // parameters, and puts the deal name in the message.
            Assert.Contains($"share {AppFixture.Url}/deals/deal-45?source=tbappshare&utm_source=tbmobileapp \"hey! check out this deal: Laptop deal #45\"", printed);
        }

        [Fact]
        public void Newsletter_signs_up_a_new_address_and_shows_why_others_fail()
        {
            Start();
            var page = new NewsletterPage();
            var email = page.FindByName<Entry>("email");
            var error = page.FindByName<Label>("errorMessage");
            var ok = ((StackLayout)page.FindByName<StackLayout>("newsletterContent")).Children.OfType<Button>().Single();

            ok.SendClicked();
            // An empty address is refused without waiting, so the message is read straight away.
            Assert.Equal("Please enter your email address.", error.Text);

            email.Text = "not an address";
            ok.SendClicked();
            // The invalid-address message ends in a newline and comes later, so it is waited for.
            WaitFor(() => error.Text == "Please enter a valid email address.\n");

            // The GUID keeps the address new on every run, so the sign-up succeeds.
            email.Text = "reader+deals&" + System.Guid.NewGuid().ToString("N") + "@example.com";
            ok.SendClicked();
            // Success hides the form and shows the success message.
            WaitFor(() => page.FindByName<StackLayout>("successMessage").IsVisible);
            Assert.False(page.FindByName<StackLayout>("newsletterContent").IsVisible);
        }

        [Fact]
        public void AdChoices_adds_more_information_and_records_the_choice_with_the_opt_out_service()
        {
            Start();
            var page = new SettingsPage();
            var root = ((TableView)page.Content).Root;
            var version = (ViewCell)root[1][0];
            ICoreService core = new CoreService();

            // Seven taps on the version cell still leave two sections; the eighth adds More
            // Information.
            for (var i = 0; i < 7; i++)
                Tap(version.View);
            Assert.Equal(2, root.Count);
            Tap(version.View);
            Assert.Equal("More Information", root[2].Title);

            var optIn = (SwitchCell)root[0][0];
            optIn.On = false;
            // Turning the switch off is expected to reach the opt-out service, as read back by
            // CheckOptIn, and to store false in IsOptId.
            WaitFor(() => !core.CheckOptIn(Udid).Result);
            Assert.False(AuthUserSettings.IsOptId);
            optIn.On = true;
            // Switching on again leaves the device opted in.
            WaitFor(() => core.CheckOptIn(Udid).Result);
        }

        [Fact]
        public void Feed_loads_send_their_signal_with_the_device_opt_out_flags()
        {
            ICoreService core = new CoreService();
            // The device is opted in first, so the Home signal reports both opt-out flags as
            // False.
            var optedIn = core.SetOptIn(Udid, true);
            WaitFor(() => optedIn.IsCompleted);
            var mark = AppFixture.Console.Mark();
            Start();
            WaitFor(() => AppFixture.Console.Since(mark).Contains(
                "signal id=stub-device-1&event=HomeRiver&action=&label=&device_type=ANDROID&deviceOptOut=False&daaOptOut=False"));

            var optOut = core.SetOptIn(Udid, false);
            WaitFor(() => optOut.IsCompleted);
            // IsOptId is cleared as Start does, and category 9 is chosen before a feed view model
            // is resolved; its signal is expected to carry the category and True flags.
            AuthUserSettings.IsOptId = null;
            AuthUserSettings.PageCategoryID = 9;
            AppSettings.viewFactory.Resolve<DealRiverViewModel>();
            WaitFor(() => AppFixture.Console.Since(mark).Contains(
                "signal id=stub-device-1&event=CategoryRiver&action=catId&label=9&device_type=ANDROID&deviceOptOut=True&daaOptOut=True"));
            // Opting back in leaves the device opted in for the tests that follow.
            var optIn = core.SetOptIn(Udid, true);
            WaitFor(() => optIn.IsCompleted);
        }

        [Fact]
        public async Task Catalogue_services_return_the_server_lists_or_null_when_it_cannot_be_reached()
        {
            // The full lists include entries marked off the menu, such as Office, while the menu
            // lists keep only those marked on.
            Assert.Equal(new[] { "Laptops", "Smartphones", "TVs", "Office" }, (await new CategoryService().GetCategories()).Select(c => c.name));
            Assert.Equal(new[] { 9, 18, 22 }, (await new CategoryService().GetMenuCategories()).Select(c => c.id));
            Assert.Equal(new[] { "Amazon", "Walmart" }, (await new StoreService().GetStores()).Select(s => s.name));
            Assert.Equal(new[] { 1, 10 }, (await new StoreService().GetMenuStores()).Select(s => s.id));
            // Refurbished, marked off the menu, is not expected from GetTags.
            Assert.Equal(new[] { "Editor's Choice" }, (await new TagService().GetTags()).Select(t => t.name));
            Assert.Equal(new[] { "Black Friday" }, (await new SpecialEventService().GetEvents()).Select(e => e.name));

            // With the server unreachable, each service is expected to return null, not an empty
            // list.
            AuthUserSettings.TbUrl = "http://127.0.0.1:1";
            try
            {
                Assert.Null((await new CategoryService().GetCategories()));
                Assert.Null((await new CategoryService().GetMenuCategories()));
                Assert.Null((await new StoreService().GetStores()));
                Assert.Null((await new StoreService().GetMenuStores()));
                Assert.Null((await new TagService().GetTags()));
                Assert.Null((await new SpecialEventService().GetEvents()));
            }
            finally
            {
                AuthUserSettings.TbUrl = AppFixture.Url;
            }
        }

        [Fact]
        public void ResizeWebView_opens_own_jump_links_absolute_links_and_relative_links()
        {
            // The view is given a current deal before it is built.
            AppSettings.deal = new DealDto { name = "A deal" };
            var web = new ResizeWebView();
            var mark = AppFixture.Console.Mark();

            web.Navigate("https://www.fenbevan.com/jump/7?deal=7&device=web&source=web");
            web.Navigate("https://shop.example/item?id=7");
            web.Navigate("/deals/deal-7");

            var printed = AppFixture.Console.Since(mark);
            // The site's own jump link keeps its path and deal but takes the server address and
            // the app's device and source values; the trailing newline makes the whole address
            // match.
            Assert.Contains($"open {AppFixture.Url}/jump/7?deal=7&device=app&source=android\n", printed);
            // A link to another site opens unchanged.
            Assert.Contains("open https://shop.example/item?id=7\n", printed);
            // A relative link is resolved against the server address.
            Assert.Contains($"open {AppFixture.Url}/deals/deal-7\n", printed);
        }

        [Fact]
        public void CheckboxButton_flips_its_state_on_a_click()
        {
            // Starting unchecked, one click is expected to check it.
            var box = new CheckboxButton(false);
            box.SendClicked();
            Assert.True(box.IsChecked);
        }

        [Fact]
        public void EmailValidation_accepts_an_address_and_refuses_others()
        {
            Assert.True(EmailValidation.IsValidEmail("reader@example.com"));
            Assert.False(EmailValidation.IsValidEmail("reader@"));
            // A trailing word must fail, so the whole string has to be an address.
            Assert.False(EmailValidation.IsValidEmail("reader@example.com trailing"));
        }

        [Fact]
        public void The_feed_picks_the_sponsor_cell_for_a_sponsored_deal()
        {
            Start();
            var selector = (DealRiverDataTemplateSelector)Detail.FindByName<ListView>("dealList").ItemTemplate;

            // Same checks the exact cell instances held by the selector: a sponsored deal gets the
            // sponsor cell and a plain DealDto gets the normal cell.
            Assert.Same(selector.sponsorDealRiverCell, selector.SelectTemplate(new DealModel(new SponsorDealUI().ToDealUI()), null));
            Assert.Same(selector.dealRiverCell, selector.SelectTemplate(new DealModel(new DealDto()), null));
        }

        [Fact]
        public void ViewFactory_resolve_runs_the_state_action_before_binding()
        {
            Start();
            // The state action is expected to run before binding, so the title it sets is seen on
            // the bound view model.
            var page = AppSettings.viewFactory.Resolve<SearchPageViewModel>(vm => vm.Title = "Set by state");
            Assert.Equal("Set by state", ((SearchPageViewModel)page.BindingContext).Title);
        }
    }
}
