using System;
using Xamarin.Forms;
using Autofac;
using Configuration;
using Service;

namespace SellaTia
{
    public class App : Application
    {
        const string displayLabelText = "appsettings";

        public App()
        {
            // A fresh dictionary must exist before styles are added, since SetStyles only calls
            // Add on it.
            Resources = new ResourceDictionary();
            FenbeVanStyles.SetStyles(Resources);
            // Need to invoke it on the platform specific project...
            GASConnect.SetAdvertisingClientId();

            // Must run after the styles are set, because building pages can look up the style
            // keys.
            var bootstrapper = new FenbevanBootstrapper(this);
            bootstrapper.Run();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        private async void SaveAllProperties()
        {
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }
    }
}
