/*
 * Asynchronously supplies StoreUI lists: one of every store and one for the menu.
 */
namespace Service
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Model;

    public interface IStoreService
    {
        Task<IEnumerable<StoreUI>> GetStores();

        Task<IEnumerable<StoreUI>> GetMenuStores();
    }
}
