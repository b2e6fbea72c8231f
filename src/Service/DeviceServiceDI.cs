namespace Service
{
    using Xamarin.Forms;

    /// <summary>
    /// The device service di.
    /// </summary>
    public class DeviceServiceDI
    {
        /// <summary>
        /// Get the device identifier.
        /// </summary>
        /// <returns>
        /// The identifier as string.
        /// </returns>
        public static string GetIdentifier()
        {
            // Resolved through Xamarin.Forms DependencyService on every call, so each platform
            // must register an IDeviceService implementation.
            var platformSpecific = DependencyService.Get<IDeviceService>();
            return platformSpecific.GetIdentifier();
        }

        /// <summary>
        /// Get Build Number
        /// </summary>
        /// <returns>build number as string</returns>
        public static string GetBuildNumber()
        {
            var platformSpecific = DependencyService.Get<IDeviceService>();
            return platformSpecific.GetBuildNumber();
        }
    }
}
