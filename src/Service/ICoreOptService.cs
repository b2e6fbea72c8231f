/*
 * Sends a device's opt-in choice; IsOptInViewModel calls it on each change.
 */
namespace Service
{
    using System.Threading.Tasks;

    public interface ICoreOptService
    {
        Task<bool> SetOptIn(string deviceId, bool optIn);
    }
}
