/*
 * A tag's id and name, as ITagService.GetTags returns them.
 */
namespace Model
{
    public class TagDto
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
