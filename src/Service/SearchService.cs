/*
 * Wraps two search calls against TbUrl: a paged deal search and an autocomplete suggest. Both send
 * the request through WebEndpoint and deserialize the JSON body as a list. When the body is empty
 * or any step fails, they return null instead of throwing, so callers must check for null.
 */
namespace Service
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading.Tasks;

    using Configuration;

    using Model;

    using Newtonsoft.Json;

    /// <summary>
    /// The search service.
    /// </summary>
    public class SearchService : ISearchService
    {
        /// <summary>
        /// The search.
        /// </summary>
        /// <param name="keyword">
        /// The keyword.
        /// </param>
        /// <param name="pageSize">
        /// The page size.
        /// </param>
        /// <param name="pageIndex">
        /// The page index.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<IEnumerable<DealDto>> Search(string keyword, int pageSize, int pageIndex)
        {
            // Only the keyword is URL-encoded. For example, "usb c" with pageSize 20 and pageIndex
            // 0 gives search=usb+c&pageSize=20&pageIndex=0.
            string url = string.Format(
                "{0}/search/deal?search={1}&pageSize={2}&pageIndex={3}",
                AuthUserSettings.TbUrl,
                WebUtility.UrlEncode(keyword),
                pageSize,
                pageIndex);

            try
            {
                string webResponse = await WebEndpoint.GetWebRequest(url, null, null, true);

                if (!string.IsNullOrEmpty(webResponse))
                {
                    var data = JsonConvert.DeserializeObject<List<DealDto>>(webResponse);
                    return data;
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The suggest.
        /// </summary>
        /// <param name="suggestTerm">
        /// The suggest term.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<IEnumerable<SearchSuggest>> Suggest(string suggestTerm)
        {
            string url =
                $"{AuthUserSettings.TbUrl}/solr/autoSuggestFull?suggestTerm={WebUtility.UrlEncode(suggestTerm)}";

            try
            {
                // Uses the same helper and arguments as Search, with only the URL changed.
                string webResponse = await WebEndpoint.GetWebRequest(url, null, null, true);

                if (!string.IsNullOrEmpty(webResponse))
                {
                    List<SearchSuggest> data = JsonConvert.DeserializeObject<List<SearchSuggest>>(webResponse);

                    // Suggestions come back in reverse of the server's order, so [a, b, c] is
                    // returned as [c, b, a]. A JSON null body makes Reverse throw, and the catch
                    // turns that into null.
                    data.Reverse();
                    return data;
                }

                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
