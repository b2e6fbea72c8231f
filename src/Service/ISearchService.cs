/*
 * Searches deals by keyword one page at a time, and gives SearchSuggest entries for a partial
 * term.
 */
namespace Service
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Model;

    public interface ISearchService
    {
        Task<IEnumerable<DealDto>> Search(string keyword, int pageSize, int pageIndex);

        Task<IEnumerable<SearchSuggest>> Suggest(string suggestTerm);
    }
}
