/*
 * Both sponsor-deal lookups finish at once with null; no request is sent and categoryId is never
 * read.
 */
namespace Service
{
    using System.Threading.Tasks;

    using Configuration;
    using Model;
    using Newtonsoft.Json;

    public class SponsorDealService : ISponsorDealService
    {
        public async Task<SponsorDealUI> GetHomePageSponsorDeal()
        {
            return null;
        }

        public async Task<SponsorDealUI> GetCategorySponsorDeal(int categoryId)
        {
            return null;
        }
    }
}
