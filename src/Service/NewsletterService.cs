/*
 * Registered with the Xamarin.Forms DependencyService, this service posts an email address to the
 * newsletter subscribe endpoint and turns the reply into a NewsletterModel. Every path returns a
 * model rather than throwing. Success starts false and is set true only when the reply reports
 * success, while failures fill Message with text for display.
 */
[assembly: Xamarin.Forms.Dependency(typeof(Service.NewsletterService))]

namespace Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Configuration;

    using Model;

    using Newtonsoft.Json;

    using Xamarin.Forms;

    /// <summary>
    /// The newsletter service.
    /// </summary>
    public class NewsletterService : INewsletterService
    {
        public async Task<NewsletterModel> Subscribe(string email)
        {
            var output = new NewsletterModel { Success = false };

            // Every platform other than iOS sends the second app name as the comment field.
            string appName = Device.OS == TargetPlatform.iOS ? "tbapp-ios" : "tb-app";
            try
            {
                // The email is escaped with Uri.EscapeDataString so that characters like & or +
                // can't break the form body.
                var webResponse = await WebEndpoint.GetWebRequest($"{AuthUserSettings.TbUrl}/newsletter/subscribe", "POST", $"email={Uri.EscapeDataString(email)}&comment={appName}", false);
                if (!string.IsNullOrEmpty(webResponse))
                {
                    try
                    {
                        var lyrisSubscribeResponse = JsonConvert.DeserializeObject<LyrisSubscribeResponse>(webResponse);

                        if (!lyrisSubscribeResponse.success)
                        {
                            // Each server message gets its own line with a trailing newline, so
                            // ["a", "b"] becomes "a\nb\n". An empty list falls back to a generic
                            // text.
                            List<string> labels = lyrisSubscribeResponse.message;
                            if (labels.Count > 0)
                            {
                                string lblInfo = string.Empty;
                                foreach (string label in labels)
                                {
                                    lblInfo += label + "\n";
                                }

                                output.Message = lblInfo;
                            }
                            else
                            {
                                output.Message = "Something went wrong.";
                            }
                        }
                        else
                        {
                            output.Success = true;
                            // UserExists becomes true if any result reports userexists, and stays
                            // false otherwise.
                            foreach (LyrisSubscribeDataResult label in lyrisSubscribeResponse.data.results)
                            {
                                if (label.userexists)
                                {
                                    output.UserExists = true;
                                }
                            }
                        }

                        return output;
                    }
                    catch (Exception ex)
                    {
                        // A reply that can't be parsed or read, an empty reply (below) and a
                        // request failure (outer catch) all end with this same retry message.
                        output.Message =
                            "Having issues subscribing to the newsletter at this time.\nPlease try again later";
                        return output;
                    }
                }

                output.Message = "Having issues subscribing to the newsletter at this time.\nPlease try again later";
                return output;
            }
            catch (Exception ex)
            {
                output.Message = "Having issues subscribing to the newsletter at this time.\nPlease try again later";
                return output;
            }
        }
    }
}
