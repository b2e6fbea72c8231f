/*
 * A category's id and name, as ICategoryService returns them.
 */
namespace Model
{
    public class CategoryUI
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
