namespace Service
{
    /// <summary>
    /// Implemented by each platform project: hands a link to the platform's share sheet.
    /// </summary>
    public interface IShare
    {
        void ShareLink(string url, string message);
    }
}
