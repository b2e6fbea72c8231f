/*
 * Asynchronously supplies CategoryUI lists: one of all categories and one for the menu.
 */
namespace Service
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Model;

    public interface ICategoryService
    {
        Task<IEnumerable<CategoryUI>> GetCategories();

        Task<IEnumerable<CategoryUI>> GetMenuCategories();
    }
}
