/*
 * Fetches category lists from the backend at AuthUserSettings.TbUrl and turns the JSON reply into
 * CategoryUI objects. Both methods build a fixed URL with domainId=1, await
 * WebEndpoint.GetWebRequest and deserialize with Json.NET. An empty reply or any thrown exception
 * yields null rather than an error, so callers must check for null.
 */
using Configuration;
using Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Service
{
    public class CategoryService : ICategoryService
    {
        public async Task<IEnumerable<CategoryUI>> GetCategories()
        {
            try
            {
                var url = AuthUserSettings.TbUrl;
                string requestURL = string.Format("{0}/api/v1/category/GetCategories?domainId=1", url);
                var result = await WebEndpoint.GetWebRequest(requestURL);
                if (!string.IsNullOrEmpty(result))
                {                    
                    return JsonConvert.DeserializeObject<List<CategoryUI>>(result);
                }
                else
                {
                    return null;
                }
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Same flow as GetCategories, differing only in the endpoint path, so it follows the same
        /// null-on-failure rule.
        /// </summary>
        public async Task<IEnumerable<CategoryUI>> GetMenuCategories()
        {
            try
            {
                var url = AuthUserSettings.TbUrl;
                string requestURL = string.Format("{0}/api/v1/category/GetMenuCategories?domainId=1", url);
                var result = await WebEndpoint.GetWebRequest(requestURL);
                if (!string.IsNullOrEmpty(result))
                {
                    return JsonConvert.DeserializeObject<List<CategoryUI>>(result);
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
