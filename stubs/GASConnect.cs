// Stand-in for Google Analytics, which is not rebuilt here: it gives the app an advertising
// client id and writes each tracked page and event to the console.
using System;
using Configuration;

namespace Service
{
    public static class GASConnect
    {
        public static void SetAdvertisingClientId()
        {
            AuthUserSettings.AdvertisingClientId = Guid.NewGuid().ToString();
        }

        public static void Track_App_Page(string page)
        {
            Console.WriteLine("analytics page: {0}", page);
        }

        public static void Track_App_Event(string category, string action, string label)
        {
            Console.WriteLine("analytics event: {0} / {1} / {2}", category, action, label);
        }
    }
}
