/*
 * Runs searches through SearchPageViewModel into dealList and shows suggestions while the user
 * types. A keyword suggestion searches in place, and category, store or tag suggestions set one
 * AuthUserSettings id and replace the main menu's Detail with a filtered deal river. DealRiverPage
 * calls the public Search before pushing this page.
 */
using System;
using Configuration;
using Model;
using Service;
using ViewModel;
using Xamarin.Forms;

namespace View
{
	public partial class SearchPage : ContentPage {
		/// <summary>
		/// While true, TextChanged ignores text changes. SuggestionTapped holds it true only around
		/// its own write to search.Text.
		/// </summary>
		bool suggestionSet;
		SearchPageViewModel searchPageViewModel;

		public SearchPage(SearchPageViewModel viewModel) {
			InitializeComponent ();
			this.BindingContext = viewModel;
			searchPageViewModel = viewModel;
			GASConnect.Track_App_Page ("Search");
		}

		public void Search (string searchTerm)
		{
			// Setting the text can fire TextChanged, so the suggestion list is hidden again
			// afterwards.
			search.Text = searchTerm;
			// The term is lowercased for the query. The tracked event also uses the lowercased
			// term, but the search bar keeps the text as given.
			searchPageViewModel.Search (dealList, searchTerm.ToLower (), 100, 0);
			suggestionList.IsVisible = false;
			suggestionSet = false;
			GASConnect.Track_App_Event ("Internal Tap", "Search Page", searchTerm.ToLower ());
		}

		void TextCompleted( object sender, EventArgs args ) {
			Search ((sender as SearchBar).Text);
			suggestionList.IsVisible = false;
			suggestionSet = false;
			dealList.IsVisible = true;
		}

		void TextChanged ( object sender, EventArgs args ) {
			// Empty text only hides the suggestion list. Other text hides dealList and requests
			// suggestions for the lowercased text.
			if ( !suggestionSet )
			{
				var keyword = (sender as SearchBar).Text;
				if ( string.IsNullOrEmpty(keyword) ) {
					suggestionList.IsVisible = false;
					suggestionSet = false;
					return;
				}

				suggestionList.IsVisible = true;
				dealList.IsVisible = false;

				searchPageViewModel.Suggest(keyword.ToLower ());
			}
		}

		void SuggestionTapped (object sender, ItemTappedEventArgs args) {
			var item = (SearchSuggest)args.Item;
			var keyword = item.Name;
			suggestionSet = true;
			search.Text = keyword;
			suggestionList.IsVisible = false;
			suggestionSet = false;
			dealList.IsVisible = true;

			if ( item.Type == "K" ) 
			{
				// Keyword suggestions stay on this page and leave the filter ids unchanged.
				Search (keyword);
				return;

			}
			// Only the id matching "C", "S" or "T" is set after clearing. Any other type leaves
			// the new list unfiltered.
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

			var page = AppSettings.viewFactory.Resolve<DealRiverViewModel> ();
			page.Title = item.Name;
			// Replacing Detail discards this page's stack, so going back does not return to the
			// search.
			AppSettings.mainMenuPage.Detail = new CustomNavigationPage (page) {
				BarBackgroundColor = Color.FromHex(AuthUserSettings.BarColor),
				BarTextColor = Color.White};

		}

		void DealTapped (object sender, EventArgs args) {
			var selected = (DealModel)dealList.SelectedItem;
			var newpage = new DealDetailPage (selected);

			Navigation.PushAsync (newpage);
			//send DealDetailCoreSignal
			searchPageViewModel.SendDealDetailCoreSignal (selected.Id);
			GASConnect.Track_App_Event ("Internal Tap", "Deal Detail", selected.Title);
			dealList.SelectedItem = null;

		}

		/// <summary>
		/// Clears all filter ids, opens a list titled "Home", and closes the flyout.
		/// </summary>
		void OnTapGoToHomePage(object sender, EventArgs e)
		{
			//Reset store and category 
			AuthUserSettings.PageCategoryID = null;
			AuthUserSettings.PageStoreID = null;
			AuthUserSettings.PageTagID = null;

			//Load Homepage
			var page = AppSettings.viewFactory.Resolve<DealRiverViewModel> ();
			page.Title = "Home";

			AppSettings.mainMenuPage.Detail = new CustomNavigationPage (page) {
				BarBackgroundColor = Color.FromHex(AuthUserSettings.BarColor),
				BarTextColor = Color.White};
			AppSettings.mainMenuPage.IsPresented = false;
			GASConnect.Track_App_Event ("Internal Tap", "Search Page", "Go to Homepage");


		}
	}
}
