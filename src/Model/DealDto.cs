using System;

namespace Model
{
    /// <summary>
    /// One deal as the server sends it; property names match the response fields.
    /// </summary>
    public class DealDto
    {
        public int id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public string outbound_url { get; set; }
        public string final_price { get; set; }
        public string list_price { get; set; }
        public DateTime post_date { get; set; }
        public string description { get; set; }
        public bool isSponsorDeal { get; set; }
        public string LinkForSponsorJump { get; set; }
        public bool ToMerchant { get; set; }
    }
}
