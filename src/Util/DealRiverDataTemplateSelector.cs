/*
 * Picks the list cell template for each deal river item: sponsor deals get sponsorDealRiverCell
 * and the rest get dealRiverCell, both assigned from outside. Items that are not a DealModel get
 * null.
 */
using System;
using Xamarin.Forms;
using Model;

namespace Util
{
    public class DealRiverDataTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(Object item, BindableObject container)
        {
            var dealViewModel = item as DealModel;

            if (dealViewModel == null)
                return null;

            if (!dealViewModel.DealDto.isSponsorDeal)
                return dealRiverCell;
            else
                return sponsorDealRiverCell;
        }

        public DataTemplate dealRiverCell { get; set; }
        public DataTemplate sponsorDealRiverCell { get; set; }
    }
}
