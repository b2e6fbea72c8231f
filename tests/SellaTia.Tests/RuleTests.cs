/*
 * Calls the services directly, one rule at a time, mostly against the fixture's server. Where a
 * rule needs an answer that server never gives, Replying serves fixed text, and an address setting
 * is pointed at it and then restored in finally, so that later tests see the fixture's server
 * again.
 */
using System.Linq;
using System.Threading.Tasks;
using Configuration;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Service;
using Xunit;

namespace SellaTia.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the deals query, the search keyword, the newsletter's
    /// messages and the reading of the opt-out check.
    /// </summary>
    [Collection("app")]
    public class RuleTests
    {
        /// <summary>
        /// Text that the reply server returns; changing it changes the next answer without
        /// restarting the server.
        /// </summary>
        static string _reply;
        /// <summary>
        /// Address of the single reply server, started on first use and reused after that.
        /// </summary>
        static string _replyUrl;

        /// <summary>
        /// A server that answers every request with the given text.
        /// </summary>
        static async Task<string> Replying(string reply)
        {
            _reply = reply;
            if (_replyUrl == null)
            {
                var app = Stubs.Server.Create();
                // The handler reads _reply on each request, so later calls only need to swap the
                // text.
                app.Run(context => context.Response.WriteAsync(_reply));
                _replyUrl = await Stubs.Server.Listen(app);
            }

            return _replyUrl;
        }

        [Fact]
        public async Task The_deals_query_filters_by_category_store_and_tag_and_orders_by_end_date()
        {
            IDealService deals = new DealService();

            // Category 9 matches the ids with id % 3 of 0, fifteen deals.
            var category = await deals.GetDeals(1, 100, "post_date", 9, null, null, null);
            // Store 1 matches the 22 even ids.
            var store = await deals.GetDeals(1, 100, "post_date", null, 1, null, "20261201");
            var tag = await deals.GetDeals(1, 100, "post_date", null, null, 66, null);
            // Page 2 of size 10, sorted by end date, is the 11th to 20th deal by EndDay.
            var endingSoon = await deals.GetDeals(2, 10, "end_date", null, null, null, null);

            Assert.Equal(15, category.MaxDeals);
            Assert.All(category.deals, d => Assert.Equal(0, d.id % 3));
            Assert.Equal(22, store.MaxDeals);
            Assert.All(store.deals, d => Assert.Equal(0, d.id % 2));
            // Tag 66 covers every fifth id, newest first.
            Assert.Equal(new[] { 45, 40, 35, 30, 25, 20, 15, 10, 5 }, tag.deals.Select(d => d.id));
            Assert.Equal(Enumerable.Range(1, 45).OrderBy(AppFixture.EndDay).Skip(10).Take(10), endingSoon.deals.Select(d => d.id));
        }

        [Fact]
        public async Task Search_sends_the_whole_keyword()
        {
            // The keyword holds a space and a hash, and only deal 12's name contains it whole,
            // while a keyword cut before the hash would match every deal.
            var found = await new SearchService().Search("deal #12", 20, 0);

            Assert.Equal(new[] { 12 }, found.Select(d => d.id));
        }

        [Fact]
        public async Task Newsletter_gives_the_server_messages_a_fallback_and_a_retry_message()
        {
            INewsletterService newsletter = new NewsletterService();
            // A new address on each run makes the first call a new subscriber and the second an
            // existing one.
            var address = "twice" + System.Guid.NewGuid().ToString("N") + "@example.com";
            Assert.False((await newsletter.Subscribe(address)).UserExists);
            var again = await newsletter.Subscribe(address);
            Assert.True(again.Success && again.UserExists);

            try
            {
                AuthUserSettings.TbUrl = await Replying("{\"success\":false,\"message\":[\"Blocked address\",\"Try another\"]}");
                // Each server message is followed by a newline, the last one included.
                Assert.Equal("Blocked address\nTry another\n", (await newsletter.Subscribe("a@example.com")).Message);
                await Replying("{\"success\":false,\"message\":[]}");
                // An empty message list falls back to a fixed text.
                Assert.Equal("Something went wrong.", (await newsletter.Subscribe("a@example.com")).Message);
                await Replying("<html>busy</html>");
                var unreadable = await newsletter.Subscribe("a@example.com");
                Assert.False(unreadable.Success);
                // A reply that is not JSON counts as failed and gets the retry message.
                Assert.Equal("Having issues subscribing to the newsletter at this time.\nPlease try again later", unreadable.Message);
            }
            finally
            {
                AuthUserSettings.TbUrl = AppFixture.Url;
            }
        }

        [Fact]
        public async Task The_opt_in_check_reads_the_first_record_and_opts_in_when_it_has_none_and_a_failed_opt_out_is_reported()
        {
            ICoreService core = new CoreService();
            // Both opt-out addresses are saved so that finally can restore them.
            var checkUrl = AuthUserSettings.OptCoreCheckUrl;
            var optOutUrl = AuthUserSettings.SetCoreoptOut;
            try
            {
                AuthUserSettings.OptCoreCheckUrl = await Replying("[{\"opt_out\":true},{\"opt_out\":false}]");
                // Only the first record counts: its opt_out of true makes the check report not
                // opted in.
                Assert.False(await core.CheckOptIn("device"));
                await Replying("[]");
                // No record at all means opted in.
                Assert.True(await core.CheckOptIn("device"));
                await Replying("not json");
                // Unreadable JSON reports not opted in, while an unreachable server, next, reports
                // opted in.
                Assert.False(await core.CheckOptIn("device"));
                AuthUserSettings.OptCoreCheckUrl = "http://127.0.0.1:1/check";
                Assert.True(await core.CheckOptIn("device"));
                AuthUserSettings.SetCoreoptOut = "http://127.0.0.1:1/optout";
                // A failed opt-out request returns false.
                Assert.False(await core.SetOptIn("device", false));
            }
            finally
            {
                AuthUserSettings.OptCoreCheckUrl = checkUrl;
                AuthUserSettings.SetCoreoptOut = optOutUrl;
            }
        }
    }
}
