// The host's part of the start, shared by Program and the tests: the server replacement, the
// app's addresses pointed at it, and the platform stand-in.
using System.Threading.Tasks;
using Configuration;

namespace Stubs
{
    public static class Host
    {
        public static async Task<string> Start(string dataFile)
        {
            var url = await Server.Start(dataFile);
            AuthUserSettings.TbUrl = url;
            AuthUserSettings.OptCoreCheckUrl = url + "/core/check";
            AuthUserSettings.SetCoreOptIn = url + "/core/optin";
            AuthUserSettings.SetCoreoptOut = url + "/core/optout";
            AuthUserSettings.CoreUrl = url + "/core/signal";
            Platform.Init();
            return url;
        }
    }
}
