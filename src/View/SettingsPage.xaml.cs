/*
 * Builds the AdChoices settings page: the constructor binds an IsOptInViewModel, loads the XAML
 * and then adds a Version row to SettingsTable. Tapping the Version row eight times appends a More
 * Information section with build version, IsOptId, Udid and Url rows. Taps on the advertising-id
 * toggle and on disclosure links are reported as analytics events, and a disclosure link then
 * opens through Device.OpenUri.
 */
using System;
using Configuration;
using Service;
using Xamarin.Forms;
using ViewModel;

namespace View
{
	public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            Title = "AdChoices";
            BindingContext = new IsOptInViewModel();
            // Runs before AddInformation so that SettingsTable, which AddInformation adds to, is
            // already set up.
            InitializeComponent();
            AddInformation();
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Never pop this page
            return true;
        }

        public void AdvertisingIdChanged(object sender, ToggledEventArgs e)
        {
            GASConnect.Track_App_Event("Internal Tap", "AdChoices Page", e.Value.ToString());
        }


        private void DisclosureClick(object sender, EventArgs e)
        {
            // Reads the link from the tap gesture's parameter; a parameter that is not a string
            // gives null and is ignored below.
            var url = ((TappedEventArgs)e).Parameter as string;

            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            GASConnect.Track_App_Event("Internal Tap", "AdChoices Page", url);
            Device.OpenUri(new Uri(url));

        }

        private void AddInformation()
        {
            StackLayout outerLayoutVersion = AddRow("Version", AuthUserSettings.Version );
            SettingsTable.Add(new TableSection("") { new ViewCell{View= outerLayoutVersion } });

            // More info
            int numOfTaps = 8;
            // The counter lives in the closure, so it persists across taps on this page instance;
            // the section is added only when it reaches exactly 8, so a ninth or later tap adds
            // nothing more.
            int countTaps = 0;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                countTaps++;
                if (countTaps == numOfTaps)
                {
                    AddMoreInformation();
                }
            };

            outerLayoutVersion.GestureRecognizers.Add(tap);


        }


        private void AddMoreInformation()
        {
            var tableRoot = new TableSection("More Information")
            {
                new ViewCell(){View = AddRow("Build Version", AuthUserSettings.VersionNumber)},
                new ViewCell(){View = AddRow("IsOptId", AuthUserSettings.IsOptId.ToString())},
                new ViewCell(){View = AddRow("Udid", AuthUserSettings.Udid )},
                new ViewCell(){View = AddRow("Url", AuthUserSettings.TbUrl )}
            };

            SettingsTable.Add(tableRoot);
        }

        /// <summary>
        /// Builds a horizontal row of two labels, a bold title at the left and the value pushed to
        /// the right end; every table row on this page is made here.
        /// </summary>
        private StackLayout AddRow(string RowTitle, string RowData)
        {
            var outerLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            outerLayout.Children.Add(new Label
            {
                Text = RowTitle,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(20, 0, 10, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 13,
                LineBreakMode = LineBreakMode.WordWrap,
                HeightRequest = 40,
                VerticalTextAlignment = TextAlignment.Center
            });
            outerLayout.Children.Add(new Label
            {
                Text = RowData,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(10, 0, 20, 0),
                FontSize = 13,
                LineBreakMode = LineBreakMode.CharacterWrap,
            });
            return outerLayout;
        }
    }
}
