/*
 * Keeps the side menu as collapsible groups. MenuItems holds what is shown, while a second result
 * from the menu service serves as the backup holding each group's full children. Opening a group
 * copies children from that backup into the shown group with the same Name; closing a group
 * empties the shown group. Groups whose isParent is not true are never changed.
 */
using System;
using System.Linq;
using Service;
using Model;
using System.Collections.ObjectModel;

namespace ViewModel
{
    public class MenuPageViewModel : ViewModelBase
    {
        private ObservableCollection<MenuGroup> _items;
        private ObservableCollection<MenuGroup> _itemsBackup;

        private readonly IMenuService menuService;

        public MenuPageViewModel(IMenuService menuService)
        {
            this.menuService = menuService;
            Title = "Fenbevan";

            SetMenuGroups();
        }

        public ObservableCollection<MenuGroup> MenuItems
        {
            get { return _items; }
            set
            {
                SetProperty(ref _items, value);
            }
        }

        /// <summary>
        /// Runs as async void from the constructor, so MenuItems stays null until the first GetMenu
        /// completes; afterwards every parent group is collapsed.
        /// </summary>
        public async void SetMenuGroups()
        {
            MenuItems = await menuService.GetMenu();
            _itemsBackup = await menuService.GetMenu();

            foreach (var group in MenuItems)
            {
                CloseMenuGroup(group);
            }
        }

        public void CloseMenuGroup(MenuGroup group)
        {
            if (group.isParent == null || group.isParent == false)
            {
                return;
            }
            var identifier = group.Name;
            foreach (var shownGroup in MenuItems)
            {
                if (shownGroup.Name == identifier)
                {
                    shownGroup.isExpanded = false;
                    // Removes from the end backward so the indices stay valid while the list
                    // shrinks.
                    for (int i = shownGroup.Count - 1; i >= 0; i--)
                    {
                        shownGroup.RemoveAt(i);
                    }
                    return;
                }
            }
        }

        public void OpenMenuGroup(MenuGroup group)
        {
            if (group.isParent == null || group.isParent == false)
            {
                return;
            }
            var identifier = group.Name;
            // Children come from the backup, looked up by Name; when names repeat, the first match
            // wins.
            MenuGroup items = _itemsBackup.FirstOrDefault((MenuGroup a) => a.Name == identifier);
            foreach (var shownGroup in MenuItems)
            {
                if (shownGroup.Name == identifier)
                {
                    shownGroup.isExpanded = true;
                    for (int k = 0; k < items.Count; k++)
                    {
                        shownGroup.Add(items[k]);
                    }
                    return;
                }
            }
        }
    }
}
