/*
 * One subscribe outcome: list, member id, and whether the user existed.
 */
namespace Model
{
    public class LyrisSubscribeDataResult
    {
        public string list { get; set; }
        public int memberid { get; set; }
        public bool userexists { get; set; }
    }
}
