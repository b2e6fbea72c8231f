/*
 * Shows the deal list from DealRiverViewModel, starting with SetDeals(1, 40, MostRecent) and
 * calling AddDeals when the last loaded row appears. The search bar swaps the list and sort grid
 * for a suggestion list. A keyword suggestion pushes SearchPage, and other suggestions store a
 * category, store or tag id in AuthUserSettings and replace the main menu's Detail with a new deal
 * river. Deal taps push DealDetailPage, sponsor deals can open an external link instead, and the
 * sort picker reloads the list.
 */
using System;
using Configuration;
using Model;
using Service;
using ViewModel;
using Xamarin.Forms;
using System.Linq;

namespace View {
	public partial class DealRiverPage : ContentPage {

		DealRiverViewModel _viewModel;
		public DealRiverPage(DealRiverViewModel viewModel) {

            InitializeComponent ();
			_viewModel = viewModel;
			BindingContext = _viewModel;

			// The initial load uses the same first two arguments as SortChanged, so a sort change
			// reloads from the same starting point.
			_viewModel.SetDeals (1, 40, Sort.SortBy.MostRecent);

			// ItemAppearing fires for each row as it is shown, and rows that are not DealModel are
			// ignored.
			dealList.ItemAppearing += (sender, e) => {
				var dealModel = e.Item as DealModel;
				if ( dealModel != null )
					InfiniteScrollEvent (dealModel);
			};

			// CheckCore runs only while AuthUserSettings.IsOptIdFirstTime is set.
			if (AuthUserSettings.IsOptIdFirstTime) {
				_viewModel.CheckCore ();
			} 
		}

		/// <summary>
		/// Returning true marks the hardware back press as handled, so this page is not popped.
		/// </summary>
		protected override bool OnBackButtonPressed() 
		{
			return true;
		}

		async void InfiniteScrollEvent (DealModel item) {
			if ( _viewModel.Deals == null )
				return;

			// Counting and searching one ToList snapshot keeps count and index consistent with
			// each other.
			var deals = _viewModel.Deals.ToList();
			var count = deals.Count ();
			var index = deals.FindIndex (a => a.Id.Equals (item.Id));
			// Only the last row triggers loading: with 40 deals, the row at index 39 gives 39 + 1
			// == 40. Earlier rows give false, and so does a row not found (index -1) unless the
			// list is empty.
			var forceGet = index + 1 == count;
    
			// No further fetch starts while IsLoading is set, or once FullyLoaded is set.
			if ( !_viewModel.IsLoading && forceGet && !_viewModel.FullyLoaded )
				await _viewModel.AddDeals ();

		}

		void TextCompleted( object sender, EventArgs args ) {
			suggestionList.IsVisible = false;
			var searchPage = AppSettings.viewFactory.Resolve<SearchPageViewModel> () as SearchPage;
			string keyWord = (sender as SearchBar).Text;
			searchPage.Search (keyWord);
			//detach searchPageView 
			if (searchPage.Parent != null)
				searchPage.Parent = null;
			//Push Searchpage 
			Navigation.PushAsync (searchPage);
			// After the push, the search bar is cleared and hidden and the list and sort grid are
			// shown again, so going back shows the normal list.
			search.Text = string.Empty;
			search.IsVisible = false;
			dealList.IsVisible = true;
			sortGrid.IsVisible = true;
		}

		void TextChanged ( object sender, TextChangedEventArgs args ) {
			var keyword = (sender as SearchBar).Text;
			// A null new value hides the search bar entirely. Empty text only clears it and
			// restores the list. Any other text shows suggestions in place of the list and sort
			// grid.
			if ( args.NewTextValue == null ) {
				suggestionList.IsVisible = false;
				this.search.Text = string.Empty;
				this.search.IsVisible = false;
				dealList.IsVisible = true;
				sortGrid.IsVisible = true;
				return;
			}else if ( string.IsNullOrEmpty(keyword) ) {
				suggestionList.IsVisible = false;
				this.search.Text = string.Empty;
				dealList.IsVisible = true;
				sortGrid.IsVisible = true;
				return;
			}

			suggestionList.IsVisible = true;
			dealList.IsVisible = false;
			sortGrid.IsVisible = false;
			_viewModel.Suggest(keyword.ToLower ());
		}

		/// <summary>
		/// The search UI is reset before branching on Type. "K" pushes SearchPage with the
		/// suggestion's Label. Any other type opens a new deal river titled with its Name.
		/// </summary>
		void SuggestionTapped (object sender, ItemTappedEventArgs args) {
			var item = (SearchSuggest)args.Item;
			var keyword = item.Label;
			search.Text = keyword;
			suggestionList.IsVisible = false;
			search.Text = string.Empty;
			search.IsVisible = false;
			dealList.IsVisible = true;
			sortGrid.IsVisible = true;
			if ( item.Type == "K" ) 
			{
				var searchPage = AppSettings.viewFactory.Resolve<SearchPageViewModel>() as SearchPage;

				if (searchPage.Parent != null)
					searchPage.Parent = null;

				searchPage.Search (keyword);
				Navigation.PushAsync (searchPage);

				return;
			}

			// All three ids are cleared first, so at most one filter is set. For a type other than
			// "C", "S" or "T", all three stay null.
			AuthUserSettings.PageCategoryID = null;
			AuthUserSettings.PageStoreID = null;
			AuthUserSettings.PageTagID = null;

			if (item.Type == "C") 
			{

				AuthUserSettings.PageCategoryID = item.TypeId;
			}
			if (item.Type == "S") 
			{
				AuthUserSettings.PageStoreID = item.TypeId;
			}
			if (item.Type == "T") 
			{
				AuthUserSettings.PageTagID = item.TypeId;
			}

			// Replacing Detail instead of pushing gives the filtered list its own navigation
			// stack. The bar color is parsed from the hex string in AuthUserSettings.BarColor.
			var page = AppSettings.viewFactory.Resolve<DealRiverViewModel> ();
			page.Title = item.Name;
			AppSettings.mainMenuPage.Detail = new CustomNavigationPage (page) {
				BarBackgroundColor = Color.FromHex(AuthUserSettings.BarColor),
				BarTextColor = Color.White
			};
		}

		void DealTapped (object sender, EventArgs args) {
			var selected = (DealModel)dealList.SelectedItem;
			var page = new DealDetailPage (selected);
			// Only on Android does the detail page take this page's title.
			Device.OnPlatform( 
				Android : () => {
					page.Title = Title;
				});
			Navigation.PushAsync (page);

			//send DealDetailCoreSignal
			_viewModel.SendDealDetailCoreSignal (selected.Id);
			GASConnect.Track_App_Event ("Internal Tap", "Deal Detail", selected.Title);
			// Clearing SelectedItem removes the selection, so the row no longer shows as selected.
			dealList.SelectedItem = null;

		}

		void SponsorDealTapped (object sender, EventArgs args) {
			var selected = (DealModel)dealList.SelectedItem;
			var dealDto = selected.DealDto;

			// ToMerchant links open outside the app after GetUriForNavigation rewrites their
			// &device, &source and &version values. Other sponsor deals open DealDetailPage.
			if (dealDto.ToMerchant) {
				Device.OpenUri (ResizeWebView.GetUriForNavigation (dealDto.LinkForSponsorJump));
				GASConnect.Track_App_Event ("Commerce ClickOut", dealDto.name, dealDto.LinkForSponsorJump);
				dealList.SelectedItem = null;
			} else { 

				var page = new DealDetailPage (selected);

				Device.OnPlatform (
					Android: () => {
						page.Title = Title;
					});
				Navigation.PushAsync (page);

				var categoryName = "Sponsor Deal-Homepage";
				// The page title is used only when a category id is set and no store id is set.
				// For example, category set, store null and Title "Travel" give "Sponsor
				// Deal-Travel". Any other case keeps "Sponsor Deal-Homepage".
				if (AuthUserSettings.PageCategoryID.HasValue)
					if(!AuthUserSettings.PageStoreID.HasValue)
						categoryName = "Sponsor Deal-" + Title;
				
				GASConnect.Track_App_Event ("Internal Tap", categoryName, dealDto.name);
				dealList.SelectedItem = null;
			}
		}

		void SortChanged (object sender, EventArgs args) {
			sortList.Unfocus ();
			// SelectedIndex is cast straight to Sort.SortBy, so the picker items must be in the
			// same order as the enum values.
			_viewModel.SetDeals (1, 40, (Sort.SortBy)sortList.SelectedIndex);
			sortByLabel.Text = sortList.Items [sortList.SelectedIndex];
			GASConnect.Track_App_Event ("Internal Tap", "Sort By", sortList.Items [sortList.SelectedIndex]);
		}

		void sortByLabelTapped (object sender, EventArgs args) {
			// Unfocusing an already focused picker first makes the following Focus call a fresh
			// focus change.
			if (sortList.IsFocused) {
				sortList.Unfocus ();
			}

			sortList.Focus ();

		}

		void ShowSearch(object sender, EventArgs args)
		{
			// Each call toggles the bar, closes the flyout if it is open, and always hides
			// suggestions and clears the text.
			search.IsVisible = !search.IsVisible;


			if( AppSettings.mainMenuPage.IsPresented )
				AppSettings.mainMenuPage.IsPresented = false;

			if ( search.IsVisible ) {				
				search.Focus();
			} else {
				search.Unfocus();
			}
			suggestionList.IsVisible = false;
			search.Text = string.Empty;
		}
	}
}
