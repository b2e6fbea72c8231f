namespace Model
{
    /// <summary>
    /// Type is "K" for a keyword, "C" for a category, "S" for a store and "T" for a tag; TypeId is
    /// the category, store or tag id.
    /// </summary>
    public class SearchSuggest
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int? TypeId { get; set; }
    }
}
