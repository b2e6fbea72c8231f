/*
 * The result of INewsletterService.Subscribe: a success flag, message and user-exists flag.
 */
namespace Model
{
    public class NewsletterModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public bool UserExists { get; set; }
    }
}
