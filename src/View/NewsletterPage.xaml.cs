/*
 * Takes an email address, subscribes it through the INewsletterService obtained from
 * DependencyService, and shows either the success panel or the returned error message. Each
 * outcome is passed to GASConnect.Track_App_Event. The page also opens disclosure links taken from
 * tap parameters and can go back to an unfiltered home list.
 */
using System;
using Model;
using Service;
using ViewModel;
using Xamarin.Forms;

namespace View {
	public partial class NewsletterPage : ContentPage {
		public NewsletterPage() {  
			Title = "Newsletter";
			InitializeComponent ();
		}

		/// <summary>
		/// Returning true keeps the hardware back button from leaving this page.
		/// </summary>
		protected override bool OnBackButtonPressed() 
		{
			return true;
		}

		void OkClicked (object sender, EventArgs args) {
			// The text is trimmed before it is sent, and empty input shows a prompt without
			// calling the service.
			if ( !string.IsNullOrEmpty( email.Text ) )
				postToLyris (email.Text.Trim());
			else
				onError ("Please enter your email address.");
		}
            
		void DisclosureClick (object sender, EventArgs e) {
			var eventArgs = e as TappedEventArgs;
			var strParam = eventArgs.Parameter as string;
			// Taps without a string parameter do nothing. Otherwise the parameter must parse as an
			// absolute Uri.
			if (string.IsNullOrEmpty (strParam))
				return;

			GASConnect.Track_App_Event ("Internal Tap", "Newsletter Page", strParam);
			Device.OpenUri (new Uri (strParam));
		}

		async void postToLyris(string Email) {
			var result = await DependencyService.Get<INewsletterService>().Subscribe (Email);

			if ( result.Success )
				onSuccess ();
			else
				onError (result.Message);
		}

		void onSuccess() {
			successMessage.IsVisible = true;
			// A HeightRequest of -1 restores automatic sizing, and a height of 0 collapses the
			// form.
			successMessage.HeightRequest = -1;
			newsletterContent.IsVisible = false;
			newsletterContent.HeightRequest = 0;
			GASConnect.Track_App_Event ("Internal Tap", "Newsletter Page", "Success");
		}

		void onError (string message) {
			errorMessage.Text = message;
			GASConnect.Track_App_Event ("Internal Tap", "Newsletter Page", "Error: " + message);
		}

		void OnTapGoToHomePage(object sender, EventArgs e)
		{
			//Reset store and category 
			Configuration.AuthUserSettings.PageCategoryID = null;
			Configuration.AuthUserSettings.PageStoreID = null;
			Configuration.AuthUserSettings.PageTagID = null;

			//Load Homepage
			var page = Configuration.AppSettings.viewFactory.Resolve<DealRiverViewModel> ();
			// The title "Home" is what makes CustomNavigationPage add the iOS logo.
			page.Title = "Home";

			Configuration.AppSettings.mainMenuPage.Detail = new CustomNavigationPage (page) {
				BarBackgroundColor = Color.FromHex(Configuration.AuthUserSettings.BarColor),
				BarTextColor = Color.White};
			Configuration.AppSettings.mainMenuPage.IsPresented = false;
			GASConnect.Track_App_Event ("Internal Tap", "Newsletter Page", "Home");


		}
	}
}
