/*
 * A store's id and name, as IStoreService returns them.
 */
namespace Model
{
    public class StoreUI
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
