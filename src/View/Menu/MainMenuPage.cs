using System;
using Xamarin.Forms;

namespace View.Menu
{
    public class MainMenuPage:MasterDetailPage
    {
        public MainMenuPage(Page detail,Page master) 
        {
            master.Title="MasterPage";
            master.Icon="icon_hamburgerWhite";

            Master=master;
            // Colour parsed from a hex string in settings.
            Detail = new CustomNavigationPage(detail) { BarBackgroundColor = Color.FromHex(Configuration.AuthUserSettings.BarColor), BarTextColor =Color.White };
            MasterBehavior = MasterBehavior.Popover;
            // make sure the keyboard is hidden when the hamburger icon is pressed
            IsPresentedChanged += HideKeyboard;
            // Stores this instance globally; a later MainMenuPage replaces it.
            Configuration.AppSettings.mainMenuPage = this;

        }
        /// <summary>
        /// When the hamburger icon is pressed, hide the keyboard
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Object</param>
        void HideKeyboard(object sender, EventArgs e)
        {
            // IsPresentedChanged also fires on close, so the keyboard is hidden only when the menu
            // opens.
            if (IsPresented)
                DependencyService.Get<Service.IKeyboardHelper>().HideKeyboard();

        }

    }

}
