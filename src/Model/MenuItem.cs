using System;

namespace Model
{
    /// <summary>
    /// An entry of the side menu: a feed filter, a page or a link, by TargetType.
    /// </summary>
    public class MenuItem
    {
        public string Title { get; set; }
        public Type TargetType { get; set; }
        public int? CatId { get; set; }
        public int? StoreId { get; set; }
        public int? TagId { get; set; }
        public string Url { get; set; }
    }
}
