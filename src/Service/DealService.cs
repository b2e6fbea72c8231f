/*
 * Builds the query string for one page of deals, fetches it from the backend and deserializes the
 * JSON into a DealRiverModel. Filters that are null or empty are left out of the URL, and an empty
 * reply or any exception turns into a null result.
 */
using Configuration;
using Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Service
{
    public class DealService : IDealService
    {
        public async Task<DealRiverModel> GetDeals(int pageIndex, int pageSize, string orderBy, int? catId, int? storeId, int? tagId, string timeStamp)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("?");
                sb.Append("page=");
                sb.Append(pageIndex);
                sb.Append("&pageSize=");
                sb.Append(pageSize);
                sb.Append("&orderBy=");
                sb.Append(orderBy);

                // Only the end_date sort adds orderDesc=0; every other sort key sends no orderDesc
                // parameter at all.
                if (orderBy == "end_date")
                {
                    sb.Append("&orderDesc=0");
                }

                if (catId != null)
                {
                    sb.Append("&categoryId=");
                    sb.Append(catId);
                }

                if (storeId != null)
                {
                    sb.Append("&merchantId=");
                    sb.Append(storeId);
                }

                if (tagId != null)
                {
                    sb.Append("&tagId=");
                    sb.Append(tagId);
                }

                // A null or empty timestamp is omitted; a non-empty one is appended exactly as
                // given.
                if(!string.IsNullOrEmpty(timeStamp))
                {
                    sb.Append("&timeStamp=");
                    sb.Append(timeStamp);
                }

                var url = AuthUserSettings.TbUrl;

                // Example: page 2, size 20, orderBy end_date and catId 5 give
                // {TbUrl}/api/deals?page=2&pageSize=20&orderBy=end_date&orderDesc=0&categoryId=5.
                string requestURL = string.Format("{0}/api/deals{1}", url, sb.ToString());

                var result = await WebEndpoint.GetWebRequest(requestURL);
                if (!string.IsNullOrEmpty(result))
                {
                    return JsonConvert.DeserializeObject<DealRiverModel>(result);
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
