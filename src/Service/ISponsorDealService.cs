/*
 * Fetches a SponsorDealUI for the home page or for one category id.
 */
namespace Service
{
    using System.Threading.Tasks;

    using Model;

    public interface ISponsorDealService
    {
        Task<SponsorDealUI> GetHomePageSponsorDeal();

        Task<SponsorDealUI> GetCategorySponsorDeal(int categoryId);
    }
}
