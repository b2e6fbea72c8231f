/*
 * Supplies the side menu as an observable collection of MenuGroup.
 */
namespace Service
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    using Model;

    public interface IMenuService
    {
        Task<ObservableCollection<MenuGroup>> GetMenu();
    }
}
