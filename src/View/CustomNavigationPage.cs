/*
 * Wraps a page in a navigation page; a root titled "home" in any letter case gets the
 * "logo_navbar" title icon on iOS only and is tracked as "Home".
 */
using System;
using Xamarin.Forms;
using Service;
using Configuration;

namespace View {

	public class CustomNavigationPage : NavigationPage { //Modify global navigation bar

		public CustomNavigationPage( Page root ) : base (root)  {

			//add logo when "Home"
			if (root.Title != null && root.Title.ToLower() == "home") {

				Device.OnPlatform (iOS: () => {
						NavigationPage.SetTitleIcon (root, "logo_navbar");
				});
				GASConnect.Track_App_Page ("Home");
			} else {
				GASConnect.Track_App_Page (root.Title);
			}

		}
	}
}
