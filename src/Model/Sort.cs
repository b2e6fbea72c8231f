namespace Model
{
    public class Sort
    {
        /// <summary>
        /// In the order of the feed's sort picker.
        /// </summary>
        public enum SortBy
        {
            MostRecent,
            EndingSoon
        }

        /// <summary>
        /// The orderBy value that the deals query sends.
        /// </summary>
        public static string GetSortByValue(SortBy sortBy)
        {
            return sortBy == SortBy.EndingSoon ? "end_date" : "post_date";
        }
    }
}
