/*
 * Shows one deal: the constructor stores the deal's DTO in the shared
 * Configuration.AppSettings.deal, binds a DealViewModel and logs a page view. Both click handlers
 * read that shared field, not the view model, so they act on the deal most recently opened.
 */
using System;
using Xamarin.Forms;
using Model;
using ViewModel;

namespace View
{
	public partial class DealDetailPage : ContentPage
	{
		private DealViewModel _ViewModel;

		public DealDetailPage (DealModel deal)
		{
			Configuration.AppSettings.deal = deal.DealDto;
			_ViewModel = new DealViewModel (deal);
			this.BindingContext = _ViewModel;

			InitializeComponent ();
			Service.GASConnect.Track_App_Page ("Deal Detail");
		}

		void DealClicked(object sender, EventArgs args) 
		{
			var d = Configuration.AppSettings.deal;
			if (d.isSponsorDeal) {
				// Sponsor deals open their sponsor jump link instead of outbound_url.
				Device.OpenUri (ResizeWebView.GetUriForNavigation (d.LinkForSponsorJump));
				Service.GASConnect.Track_App_Event ("Commerce ClickOut", d.name, d.LinkForSponsorJump);
			} else {
				Device.OpenUri (ResizeWebView.GetUriForNavigation (d.outbound_url));
				Service.GASConnect.Track_App_Event ("Commerce ClickOut", d.name, d.outbound_url);
			}
		}

		void ShareClicked(object sender, EventArgs args) 
		{
			var d = Configuration.AppSettings.deal;
			// Sponsor deals are never shared or tracked here.
			if (d.isSponsorDeal) {
				return;
			}

			// A slug of "abc" yields TbUrl +
			// "/deals/abc?source=tbappshare&utm_source=tbmobileapp".
			var toShare = string.Format ("{0}/deals/{1}?source=tbappshare&utm_source=tbmobileapp",Configuration.AuthUserSettings.TbUrl,d.slug);

			DependencyService.Get<Service.IShare> ().ShareLink ( toShare, string.Format("hey! check out this deal: {0}", d.name));

			Service.GASConnect.Track_App_Event ("Commerce Share", d.name, toShare);
		}
	}
}
