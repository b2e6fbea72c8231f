/*
 * Subscribes an e-mail address and returns a NewsletterModel with the outcome.
 */
namespace Service
{
    using System.Threading.Tasks;

    using Model;

    public interface INewsletterService
    {
        Task<NewsletterModel> Subscribe(string email);
    }
}
