/*
 * Carries the common fields of a service response envelope: whether the request was valid and
 * succeeded, plus returned messages and metadata.
 */
using System.Collections.Generic;

namespace Model
{
    public class LyrisResponse
    {
        public bool validrequest { get; set; }

        public bool success { get; set; }

        public string action { get; set; }

        public string userid { get; set; }

        public List<string> message { get; set; }

        public int responsetime { get; set; }

        public string apiversion { get; set; }
    }

}
