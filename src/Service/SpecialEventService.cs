/*
 * Fetches the special events for the menu from TbUrl, with domainId fixed at 1, and deserializes
 * the JSON body into SpecialEventDto objects.
 */
namespace Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Configuration;

    using Model;

    using Newtonsoft.Json;

    public class SpecialEventService : ISpecialEventService
    {
        public async Task<IEnumerable<SpecialEventDto>> GetEvents()
        {
            var url = $"{AuthUserSettings.TbUrl}/api/v1/specialevent/GetMenuSpecialEvents?domainId=1";
            try
            {
                var webResponse = await WebEndpoint.GetWebRequest(url, null, null, true);

                // An empty body and any exception both yield null, so callers must handle null
                // instead of an empty list.
                if (!string.IsNullOrEmpty(webResponse))
                {
                    var data = JsonConvert.DeserializeObject<List<SpecialEventDto>>(webResponse);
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
