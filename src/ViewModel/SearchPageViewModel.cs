/*
 * Runs keyword searches and suggestion lookups through the search service and exposes the results,
 * error flag and message for binding. Search hides the passed ListView while waiting, then shows
 * it again on failure, on empty results or when there are results. It converts DealDto items
 * through the injected factory and, when IsOptId is set, sends a SearchRiver signal with the
 * keyword. Suggest replaces Suggestions only on a non-null reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Service;
using System.Threading.Tasks;
using Util;
using Xamarin.Forms;
using Model;

namespace ViewModel
{
    public class SearchPageViewModel : ViewModelBase
    {
        private IEnumerable<DealModel> deals;
        private IEnumerable<SearchSuggest> suggestions;
        private readonly IDealService dealService;
        private readonly ICoreService coreService;
        private readonly ISearchService searchService;
        private readonly Func<DealDto, DealModel> dealViewModelFactory;
        private bool _hasErrors;
        private string _message;

        public SearchPageViewModel(IDealService dealService, ICoreService coreService, ISearchService searchService, Func<DealDto, DealModel> dealViewModelFactory)
        {
            this.dealViewModelFactory = dealViewModelFactory;
            this.dealService = dealService;
            this.coreService = coreService;
            this.searchService = searchService;
            Title = "Search";
        }

        public IEnumerable<DealModel> Deals
        {
            get { return deals; }
            set { SetProperty(ref deals, value); }
        }

        public IEnumerable<SearchSuggest> Suggestions
        {
            get { return suggestions; }
            set { SetProperty(ref suggestions, value); }
        }

        public bool HasErrors
        {
            get { return _hasErrors; }
            set
            {
                SetProperty(ref _hasErrors, value);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                SetProperty(ref _message, value);
            }
        }

        /// <summary>
        /// This is async void, so it returns to the caller before the search completes and its
        /// exceptions cannot be caught by the caller. The caller passes in the ListView whose
        /// visibility this method controls.
        /// </summary>
        public async void Search(ListView list, string keyword, int pageSize, int pageIndex)
        {
            HasErrors = false;
            list.IsVisible = false;

            Message = string.Empty;
            HasErrors = false;
            var dealList = await searchService.Search(keyword, pageSize, pageIndex);
            // A null result is treated as a network failure: the list is shown again, the message
            // is set and no signal is sent.
            if (dealList == null)
            {
                list.IsVisible = true;
                HasErrors = true;
                Message = "No Internet Connection. Please find a stronger signal and swipe down to refresh deals.";
                return;
            }
            else if (dealList.Count() == 0)
            {
                list.IsVisible = true;
                HasErrors = true;
                Message = "We couldn't find any search results that matched \n \"" + keyword + ".\"";
            }
            // Each DealDto becomes a DealModel through the factory; ToList materializes the result
            // so the factory does not run again on every enumeration.
            Deals = dealList.Select((DealDto deal) => dealViewModelFactory(deal)).ToList();
            if (Deals.Any())
            {
                list.IsVisible = true;
            }

            await SendCoreSignal(keyword);
        }

        public async void Suggest(string suggestTerm)
        {
            HasErrors = false;
            Message = string.Empty;
            var suggestedTerms = await searchService.Suggest(suggestTerm);
            if (suggestedTerms == null)
            {
                HasErrors = true;
                Message = "No Internet Connection. Please find a stronger signal and swipe down to refresh deals.";
            }
            else
            {
                Suggestions = suggestedTerms;
            }
        }

        /// <summary>
        /// Sends nothing unless AuthUserSettings.IsOptId has been set, which this class never does
        /// itself.
        /// </summary>
        private async Task SendCoreSignal(string keyword)
        {
            var ev = "SearchRiver";
            var action = "searchTerm";
            var label = keyword;
            if (Configuration.AuthUserSettings.IsOptId != null)
            {
                await coreService.SendCoreSignal(ev, action, label);
            }
        }

        /// <summary>
        /// Tracks opening a deal's detail page with the event DealDetail and the deal id as label,
        /// again only when IsOptId is set.
        /// </summary>
        public async void SendDealDetailCoreSignal(int dealId)
        {
            var ev = "DealDetail";
            var action = "dealId";
            var label = dealId.ToString();

            if (Configuration.AuthUserSettings.IsOptId != null)
            {
                await SendDetailCoreSignal(ev, action, label);
            }
        }

        private async Task SendDetailCoreSignal(string ev, string action, string label)
        {
            if (Configuration.AuthUserSettings.IsOptId != null)
            {
                await coreService.SendCoreSignal(ev, action, label);
            }
        }
    }
}
