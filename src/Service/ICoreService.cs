/*
 * Checks and sets a device's opt-in state and sends event, action and label signals, each
 * returning a bool asynchronously.
 */
namespace Service
{
    using System.Threading.Tasks;

    public interface ICoreService
    {
        Task<bool> CheckOptIn(string deviceId);

        Task<bool> SetOptIn(string deviceId, bool optIn);

        Task<bool> SendCoreSignal(string ev, string action, string label);
    }
}
