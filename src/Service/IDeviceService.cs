namespace Service
{
    /// <summary>
    /// Implemented by each platform project.
    /// </summary>
    public interface IDeviceService
    {
        string GetIdentifier();

        string GetBuildNumber();
    }
}
