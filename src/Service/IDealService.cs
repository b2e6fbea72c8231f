/*
 * Fetches one page of deals by orderBy, with optional category, store and tag ids.
 */
namespace Service
{
    using System.Threading.Tasks;

    using Model;

    public interface IDealService
    {
        Task<DealRiverModel> GetDeals(int pageIndex, int pageSize, string orderBy, int? catId, int? storeId, int? tagId, string timeStamp);
    }
}
