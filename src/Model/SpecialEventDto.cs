/*
 * A special event's id and name, as ISpecialEventService.GetEvents returns them.
 */
namespace Model
{
    public class SpecialEventDto
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
