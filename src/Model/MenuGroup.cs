using System;
using System.Collections.ObjectModel;

namespace Model
{
    /// <summary>
    /// A group of the side menu; a parent group holds its entries while it is open.
    /// </summary>
    public class MenuGroup : ObservableCollection<MenuItem>
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public bool? isParent { get; set; }
        public bool isExpanded { get; set; }
        public Type TargetType { get; set; }
        public string IconSource { get; set; }
    }
}
