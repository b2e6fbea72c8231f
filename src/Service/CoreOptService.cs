/*
 * Registered with the Xamarin.Forms DependencyService, this implementation records a device's
 * choice by sending one request to the opt-in or opt-out address from settings.
 */
[assembly: Xamarin.Forms.Dependency(typeof(Service.CoreOptService))]

namespace Service
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Configuration;

    public class CoreOptService : ICoreOptService
    {
        async Task<bool> ICoreOptService.SetOptIn(string deviceId, bool optIn)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // The device id forms the whole query string, as in "<address>?<deviceId>",
                    // with no key name.
                    var resp = await client.GetAsync(string.Format("{0}?{1}", optIn ? AuthUserSettings.SetCoreOptIn : AuthUserSettings.SetCoreoptOut, deviceId));
                    var stringContent = resp.Content.ReadAsStringAsync().Result;
                    // True only for a success status; false for an error status or when something
                    // throws.
                    return resp.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
