/*
 * A sponsor deal's fields and their conversion into a DealDto.
 */
namespace Model
{
    public class SponsorDealUI
    {
        public int id { get; set; }
        public string name { get; set; }
        public string LinkForSponsorJump { get; set; }
        public bool ToMerchant { get; set; }

        /// <summary>
        /// Copies id, name and the two link fields and sets isSponsorDeal; prices, post_date and
        /// description stay at their defaults.
        /// </summary>
        public DealDto ToDealUI()
        {
            return new DealDto { id = id, name = name, LinkForSponsorJump = LinkForSponsorJump, ToMerchant = ToMerchant, isSponsorDeal = true };
        }
    }
}
