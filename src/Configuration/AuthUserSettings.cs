using Service;

namespace Configuration
{
    /// <summary>
    /// The app's settings, held in memory for the life of the app. The addresses can be set so
    /// that the app talks to another server.
    /// </summary>
    public static class AuthUserSettings
    {
        public static string TbUrl { get; set; } = "https://www.fenbevan.com";

        // The opt-out service's addresses.
        public static string OptCoreCheckUrl { get; set; } = "https://core.example/mobile/check";
        public static string SetCoreOptIn { get; set; } = "https://core.example/mobile/optin";
        public static string SetCoreoptOut { get; set; } = "https://core.example/mobile/optout";
        public static string CoreUrl { get; set; } = "https://core.example/mobile/signal";

        public static string Udid => DeviceServiceDI.GetIdentifier();

        public static string AdvertisingClientId { get; set; }

        public static string Version { get; set; } = "1.0";

        public static string VersionNumber => DeviceServiceDI.GetBuildNumber();

        public static string TimeStamp { get; set; }

        public static string BarColor { get; set; } = "#2eba37";

        public static bool? IsOptId { get; set; }

        public static bool IsOptIdFirstTime => IsOptId == null;

        public static int? PageCategoryID { get; set; }
        public static int? PageStoreID { get; set; }
        public static int? PageTagID { get; set; }
    }
}
