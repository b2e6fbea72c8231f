/*
 * Loads the menu tags from TbUrl, with domainId fixed at 1, through one WebEndpoint request whose
 * JSON body becomes a list of TagDto.
 */
namespace Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Configuration;

    using Model;

    using Newtonsoft.Json;

    /// <summary>
    /// The tag service.
    /// </summary>
    public class TagService : ITagService
    {
        /// <summary>
        /// The get tags.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<IEnumerable<TagDto>> GetTags()
        {
            var url = $"{AuthUserSettings.TbUrl}/api/v1/tag/GetMenuTags?domainId=1";

            try
            {
                var webResponse = await WebEndpoint.GetWebRequest(url, null, null, true);

                // An empty body or any exception in the request or parsing gives null, so callers
                // can't tell a failure from an empty reply.
                if (!string.IsNullOrEmpty(webResponse))
                {
                    var data = JsonConvert.DeserializeObject<List<TagDto>>(webResponse);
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
