using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Model;
using Configuration;
using Service;

namespace View {
	public class ResizeWebView : WebView {
		
		public ResizeWebView() : base() {
		}

		public void Navigate(string jump) {
			// Default host, used when the link is relative and carries no host of its own.
			var refurl = "fenbevan.com"; 
			// Stripping the file scheme turns a WebView-local link into a path the rules below can
			// classify.
			jump = jump.Replace ("file://", "");
			try {    
				refurl =  new Uri(jump).Host.ToLower();
				// A link starting with "/" is treated as relative to the app's own site.
				if (string.IsNullOrEmpty (refurl) && jump.IndexOf ("/").Equals (0))
					refurl = "fenbevan.com";
			} catch (Exception ) {
				refurl = "unknown";
			}

			var deal = AppSettings.deal;
			// Jump links on the app's own host are cut down to the path and opened on the app's
			// site with the device, source and version parameters rewritten.
			if (jump.Contains ("/jump/") && refurl.Contains ("fenbevan.com")) {
				jump = jump.Substring (jump.IndexOf ("/jump"));
				Device.OpenUri (GetUriForNavigation (AuthUserSettings.TbUrl + jump));
				GASConnect.Track_App_Event ("Commerce ClickOut", deal.name, jump);
			} else if (jump.ToLower().IndexOf("http").Equals(0)) {			
				Device.OpenUri (new Uri (jump));
				GASConnect.Track_App_Event ("Commerce ClickOut", deal.name, jump);
			} else {
				//Anything else should go to desktop site
				if (!jump.Contains ("SellaTia") && jump.IndexOf ("/").Equals (0)) {
					GASConnect.Track_App_Event ("Commerce ClickOut", deal.name, jump);
					Device.OpenUri (new Uri (AuthUserSettings.TbUrl + jump));
				} 
			}
		}

		public static Uri GetUriForNavigation (string jump )
		{
			var osSource = Device.RuntimePlatform == "iOS" ? "ios" : "android";
			// Each pattern matches only a parameter after "&", so a leading "?device=" is left
			// unchanged; for example "&device=web" becomes "&device=app".
			jump = Regex.Replace(jump, "(&device)=[^&]+", "&device=app");
			jump = Regex.Replace(jump, "(&source)=[^&]+", "&source=" + osSource);
			jump = Regex.Replace(jump, "(&version)=[^&]+", "&version=" + AuthUserSettings.Version);
			return new Uri (jump);
		}
	}
}
