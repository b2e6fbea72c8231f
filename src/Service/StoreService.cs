/*
 * Fetches store lists from the backend at AuthUserSettings.TbUrl. Each method requests a fixed
 * domainId=1 endpoint, deserializes the JSON into StoreUI objects and returns null on an empty
 * reply or any exception, so callers must treat null as failure.
 */
using Configuration;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Service
{
    public class StoreService : IStoreService
    {
        public async Task<IEnumerable<StoreUI>> GetStores()
        {
            try
            {
                var url = AuthUserSettings.TbUrl;
                string requestURL = string.Format("{0}/api/v1/store/GetStores?domainId=1", url);
                var result = await WebEndpoint.GetWebRequest(requestURL);
                // A null or empty body counts as no data and returns null without parsing.
                if (!string.IsNullOrEmpty(result))
                {
                    return JsonConvert.DeserializeObject<List<StoreUI>>(result);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Identical to GetStores except for the GetMenuStores path.
        /// </summary>
        public async Task<IEnumerable<StoreUI>> GetMenuStores()
        {
            try
            {
                var url = AuthUserSettings.TbUrl;
                string requestURL = string.Format("{0}/api/v1/store/GetMenuStores?domainId=1", url);
                var result = await WebEndpoint.GetWebRequest(requestURL);
                if (!string.IsNullOrEmpty(result))
                {
                    return JsonConvert.DeserializeObject<List<StoreUI>>(result);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
