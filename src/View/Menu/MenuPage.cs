/*
 * Builds the side menu as a grouped ListView bound to the view model's MenuItems and turns taps
 * into navigation. A tap on a parent group's header opens or closes it through the view model. A
 * tap on any other header becomes a MenuItem holding the group's Name and TargetType, which goes
 * to Open just as a tapped entry does. Open shows a feed, a link, the feedback e-mail or a page
 * built from TargetType, then closes the menu. Pages go into AppSettings.mainMenuPage.Detail, so
 * that page must be set before the first tap.
 */
using System;
using System.Linq;
using Configuration;
using Model;
using Service;
using ViewModel;
using Xamarin.Forms;

namespace View.Menu
{
    /// <summary>
    /// The side menu: a list of groups; a parent group opens and closes on a tap on its header,
    /// any other group or entry acts on its TargetType.
    /// </summary>
    public class MenuPage : ContentPage
    {
        readonly MenuPageViewModel _viewModel;
        readonly ListView _menuList;

        public MenuPage(MenuPageViewModel viewModel)
        {
            _viewModel = viewModel;
            BindingContext = viewModel;

            var header = new DataTemplate(() =>
            {
                var label = new Label { Margin = new Thickness(15, 10), FontAttributes = FontAttributes.Bold };
                label.SetBinding(Label.TextProperty, "Name");
                var tap = new TapGestureRecognizer();
                tap.Tapped += GroupTapped;
                label.GestureRecognizers.Add(tap);
                return new ViewCell { View = label };
            });
            var entry = new DataTemplate(typeof(TextCell));
            entry.SetBinding(TextCell.TextProperty, "Title");

            _menuList = new ListView
            {
                IsGroupingEnabled = true,
                GroupHeaderTemplate = header,
                ItemTemplate = entry,
            };
            _menuList.SetBinding(ListView.ItemsSourceProperty, "MenuItems");
            // Model.MenuItem is written in full because Xamarin.Forms also has a MenuItem type;
            // the cast expects every row to be a Model.MenuItem.
            _menuList.ItemTapped += (sender, e) => Open((Model.MenuItem)e.Item);
            Content = _menuList;

            // Any page built later takes this place in AppSettings, so only the newest MenuPage
            // can be reached there.
            AppSettings.menuPage = this;
        }

        /// <summary>
        /// Closes every open group.
        /// </summary>
        public void RefreshMenu()
        {
            if (_viewModel.MenuItems == null)
                return;

            // ToList takes the open groups before any is closed, so the loop does not enumerate
            // MenuItems while CloseMenuGroup runs.
            foreach (var group in _viewModel.MenuItems.Where(g => g.isExpanded).ToList())
            {
                _viewModel.CloseMenuGroup(group);
            }
        }

        void GroupTapped(object sender, EventArgs e)
        {
            // The header template's BindingContext is the MenuGroup whose header was tapped.
            var group = (MenuGroup)((BindableObject)sender).BindingContext;
            // isParent is nullable, and null counts as not a parent, so such a group acts like an
            // entry.
            if (group.isParent == true)
            {
                if (group.isExpanded)
                    _viewModel.CloseMenuGroup(group);
                else
                    _viewModel.OpenMenuGroup(group);
                return;
            }

            // This MenuItem has no ids or Url, so a DealRiverPage target opens the feed with the
            // category, store and tag filters all cleared to null.
            Open(new Model.MenuItem { Title = group.Name, TargetType = group.TargetType });
        }

        void Open(Model.MenuItem item)
        {
            // Checked in this order: DealRiverPage, string for a link, IEmailService for feedback,
            // and otherwise a type built through its public parameterless constructor; a null
            // TargetType or a type that is not a Page throws there.
            if (item.TargetType == typeof(DealRiverPage))
            {
                // All three statics are overwritten before the page is resolved, so a filter from
                // an earlier entry never carries over.
                AuthUserSettings.PageCategoryID = item.CatId;
                AuthUserSettings.PageStoreID = item.StoreId;
                AuthUserSettings.PageTagID = item.TagId;
                var page = AppSettings.viewFactory.Resolve<DealRiverViewModel>();
                page.Title = item.Title;
                ShowDetail(page);
            }
            else if (item.TargetType == typeof(string))
            {
#pragma warning disable CS0618 // the app opens links through Device.OpenUri throughout
                // Url must be an absolute URI, or the Uri constructor throws.
                Device.OpenUri(new Uri(item.Url));
#pragma warning restore CS0618
            }
            else if (item.TargetType == typeof(IEmailService))
            {
                DependencyService.Get<IEmailService>().SendFeedback();
            }
            else
            {
                ShowDetail((Page)Activator.CreateInstance(item.TargetType));
            }

            // Runs after every case that does not throw, and closes the side menu.
            AppSettings.mainMenuPage.IsPresented = false;
        }

        static void ShowDetail(Page page)
        {
            // Each call wraps the page in a new navigation page, so the earlier Detail's stack is
            // dropped; the bar color is parsed from AuthUserSettings.BarColor.
            AppSettings.mainMenuPage.Detail = new CustomNavigationPage(page) {
                BarBackgroundColor = Color.FromHex(AuthUserSettings.BarColor),
                BarTextColor = Color.White
            };
        }
    }
}
