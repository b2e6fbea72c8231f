using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// One page of the deal feed, with the number of all deals that match.
    /// </summary>
    public class DealRiverModel
    {
        public List<DealDto> deals { get; set; }
        public string TimeStamp { get; set; }
        public int MaxDeals { get; set; }
    }
}
