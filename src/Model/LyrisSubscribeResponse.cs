/*
 * Adds the subscribe-specific data payload to the common response fields.
 */
namespace Model
{
    public class LyrisSubscribeResponse : LyrisResponse
    {
        public LyrisSubscribeData data { get; set; }
    }
}
