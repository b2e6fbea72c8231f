/*
 * Talks to the core endpoints to check and set a device's opt-in state and to send event signals
 * built from stored settings. Every public method catches exceptions and reports failure as false.
 * The private helpers also catch their own exceptions, so network faults surface as false or null
 * rather than as exceptions. CheckOptIn uses the blocking helper GetCoreMobileCheck, while
 * SetOptIn and SendCoreSignal await the private HTTP methods.
 */
namespace Service
{
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    using Configuration;
    using Model;
    using Newtonsoft.Json;

    using Xamarin.Forms;

    public class CoreService : ICoreService
    {
        /// <summary>
        /// Nothing here is awaited, so the method blocks until the check request finishes. A
        /// missing or empty body counts as opted in, and so does an empty array. Otherwise the
        /// first entry decides, so a body of [{"opt_out": true}] gives false. An exception here,
        /// such as unparseable JSON, gives false; request failures don't, because the helper turns
        /// them into null.
        /// </summary>
        async Task<bool> ICoreService.CheckOptIn(string deviceId)
        {
            try
            {
                var coreApiResponse = GetCoreMobileCheck(deviceId);
                if (!string.IsNullOrEmpty(coreApiResponse))
                {
                    var results = JsonConvert.DeserializeObject<OptCoreCheckModel[]>(coreApiResponse);
                    if (results.Length > 0)
                    {
                        return !results[0].opt_out;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the private method's result: false when the request fails or the server answers
        /// with an error status.
        /// </summary>
        async Task<bool> ICoreService.SetOptIn(string deviceId, bool optIn)
        {
            try
            {
                return await SetOptIn(deviceId, optIn);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        async Task<bool> ICoreService.SendCoreSignal(string ev, string action, string label)
        {
            try
            {
                // Builds the query that is appended directly to CoreUrl, so it starts with "?".
                var prms = new StringBuilder();
                prms.Append("?");
                prms.Append("id=");
                prms.Append(AuthUserSettings.Udid);
                prms.Append("&event=");
                prms.Append(ev);
                prms.Append("&action=");
                prms.Append(action);
                prms.Append("&label=");
                prms.Append(label);
                prms.Append("&device_type=");
                // The first action runs on iOS and the second on Android; on any other platform
                // neither runs and device_type is left empty.
                Device.OnPlatform(
                    () => { prms.Append("IOS"); },
                    () => { prms.Append("ANDROID"); });
                prms.Append("&deviceOptOut=");
                // Both opt-out flags come from the negated IsOptId and print as True or False;
                // with IsOptId true the query holds deviceOptOut=False&daaOptOut=False.
                prms.Append(!AuthUserSettings.IsOptId);
                prms.Append("&daaOptOut=");
                prms.Append(!AuthUserSettings.IsOptId);
                prms.Append("&idfa=");
                prms.Append(AuthUserSettings.AdvertisingClientId);
                prms.Append("&app=FenbeVan");
                prms.Append("&version=" + AuthUserSettings.Version);
                // SendSignal returns false instead of throwing and its result is not read, so this
                // method returns true once the query is built.
                await SendSignal(prms.ToString());

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private static string GetCoreMobileCheck(string deviceId)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Blocks on .Result. The body is returned even for an error status, and null
                    // only when a step throws.
                    var resp = client.GetAsync(string.Format("{0}?{1}", AuthUserSettings.OptCoreCheckUrl, deviceId))
                        .Result;
                    var stringContent = resp.Content.ReadAsStringAsync().Result;
                    return stringContent;
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        private async Task<bool> SetOptIn(string deviceId, bool optIn)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var resp = await client.GetAsync(string.Format("{0}?{1}", optIn ? AuthUserSettings.SetCoreOptIn : AuthUserSettings.SetCoreoptOut, deviceId));
                    var stringContent = resp.Content.ReadAsStringAsync().Result;
                    return resp.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private async Task<bool> SendSignal(string prms)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Returns true whenever a response arrives, whatever its status code.
                    var resp = await client.GetAsync(string.Format("{0}{1}", AuthUserSettings.CoreUrl, prms));
                    var stringContent = resp.Content.ReadAsStringAsync().Result;
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
