namespace Service
{
    /// <summary>
    /// Implemented by each platform project: opens the platform's mail app with a feedback e-mail.
    /// </summary>
    public interface IEmailService
    {
        void SendFeedback();
    }
}
