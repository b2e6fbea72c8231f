/*
 * Drives the paged deal list. It keeps the filter (category, store, tag), sort, page index and
 * page size, fetches pages through the deal service and appends each page to the deals already
 * shown. On the first page of the home or category view, a sponsor deal goes in front. SetDeals
 * starts a listing, LoadDealsCommand restarts it at page 1 and AddDeals loads the next page; each
 * ends by sending a tracking signal for the current view to the core service.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Service;
using Configuration;
using Util;

namespace ViewModel
{
    public class DealRiverViewModel : ViewModelBase
    {
        private Command loadDealsCommand;
        public Command LoadDealsCommand
        {
            // Created on first access. CanExecute is false while IsBusy, and the execute method
            // calls ChangeCanExecute each time it flips IsBusy so bound controls query it again.
            get { return loadDealsCommand ?? (loadDealsCommand = new Command(ExecuteLoadDealsCommand, () => { return !IsBusy; })); }
        }

        private async void ExecuteLoadDealsCommand()
        {
            // Guards against a second refresh while one is running, even if CanExecute was not
            // re-checked.
            if (this.IsBusy)
                return;

            this.IsBusy = true;
            LoadDealsCommand.ChangeCanExecute();

            // reset timestamp to allow clearing timebound cache on server
            AuthUserSettings.TimeStamp = null;

            // Clearing _deals and going back to page 1 makes FetchDeals build the list from
            // scratch instead of appending. _fullyLoaded is set on the field directly, so bindings
            // to FullyLoaded get no notification here.
            _deals = null;
            _fullyLoaded = false;
            _pageIndex = 1;
            await FetchDeals();

            this.IsBusy = false;
            LoadDealsCommand.ChangeCanExecute();

            // The signal is sent after IsBusy is cleared, so waiting for it does not keep the
            // command disabled.
            await SendCoreSignal();

            GASConnect.Track_App_Event("Internal Action", "Deal River", "Pull Down to Refresh");
        }

        private IEnumerable<DealModel> _deals;
        private IEnumerable<SearchSuggest> _suggestions;
        private readonly IDealService _dealService;
        private readonly ISponsorDealService _sponsorDealService;
        private readonly ICoreService _coreService;
        private readonly ISearchService _searchService;
        private readonly Func<DealDto, DealModel> _dealViewModelFactory;
        private bool _isLoading;
        private bool _hasErrors;
        private int _pageIndex;
        private int _pageSize;
        private int? _catId;
        private int? _storeId;
        private int? _tagId;
        private Sort.SortBy _sortBy;
        private bool _fullyLoaded;
        private string _numOfDeals;
        private bool _isBusy;
        private string _message;

        public DealRiverViewModel(IDealService dealService, ICoreService coreService, ISearchService searchService, ISponsorDealService sponsorDealService, Func<DealDto, DealModel> dealViewModelFactory)
        {
            _dealViewModelFactory = dealViewModelFactory;
            _dealService = dealService;
            _coreService = coreService;
            _searchService = searchService;
            _sponsorDealService = sponsorDealService;
            Title = "fenbevan";
        }

        public IEnumerable<DealModel> Deals
        {
            get { return _deals; }
            set { SetProperty(ref _deals, value); }
        }

        public string NumOfDeals
        {
            get { return _numOfDeals; }
            set
            {
                SetProperty(ref _numOfDeals, value);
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

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public bool FullyLoaded
        {
            get { return _fullyLoaded; }
            set { SetProperty(ref _fullyLoaded, value); }
        }

        public bool HasErrors
        {
            get { return _hasErrors; }
            set
            {
                SetProperty(ref _hasErrors, value);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public IEnumerable<SearchSuggest> Suggestions
        {
            get { return _suggestions; }
            set { SetProperty(ref _suggestions, value); }
        }

        private async Task CheckCore(string deviceId)
        {
            AuthUserSettings.IsOptId = await _coreService.CheckOptIn(deviceId);
        }

        /// <summary>
        /// Chooses the event from the filter. No category and no store gives HomeRiver, only a
        /// category gives CategoryRiver with catId, and only a store gives StoreRiver with storeId.
        /// When both are set, ev, action and label all stay empty; the tag filter plays no part.
        /// </summary>
        private async Task SendCoreSignal()
        {
            string ev = String.Empty;
            string action = String.Empty;
            string label = String.Empty;

            if (_catId == null && _storeId == null)
            {
                ev = "HomeRiver";
            }
            else if (_catId != null && _storeId == null)
            {
                ev = "CategoryRiver";
                action = "catId";
                label = _catId.ToString();
            }
            else if (_catId == null && _storeId != null)
            {
                ev = "StoreRiver";
                action = "storeId";
                label = _storeId.ToString();
            }

            // If the opt-in status is unknown, it is first fetched using the device Udid; the
            // signal is then sent in both branches, whatever value was fetched.
            if (AuthUserSettings.IsOptId == null)
            {
                AuthUserSettings.IsOptId = await _coreService.CheckOptIn(AuthUserSettings.Udid);
                await _coreService.SendCoreSignal(ev, action, label);
            }
            else if (AuthUserSettings.IsOptId != null)
            {
                await _coreService.SendCoreSignal(ev, action, label);
            }
        }

        private async Task FetchDeals()
        {
            // Asks the menu page, when one exists, to refresh its menu before each fetch.
            if (AppSettings.menuPage != null)
            {
                AppSettings.menuPage.RefreshMenu();
            }

            HasErrors = false;
            Message = string.Empty;
            IsLoading = true;
            var timeStamp = AuthUserSettings.TimeStamp;

            SponsorDealUI sponsorDeal = new SponsorDealUI();

            // A sponsor deal is requested only for page 1. With no filter it is the home sponsor
            // deal; with a category and no store it is the category sponsor deal, and a tag may
            // also be set in that case. Every other case, including all later pages, uses null.
            if (_pageIndex == 1 && _catId == null && _storeId == null && _tagId == null)
            {
                sponsorDeal = await _sponsorDealService.GetHomePageSponsorDeal();
            }
            else if (_pageIndex == 1 && _catId != null && _storeId == null)
            {
                sponsorDeal = await _sponsorDealService.GetCategorySponsorDeal(_catId.Value);
            }
            else
            {
                sponsorDeal = null;
            }

            var result = await _dealService.GetDeals(_pageIndex, _pageSize, Sort.GetSortByValue(_sortBy), _catId, _storeId, _tagId, timeStamp);
            // A null response or a null deals list stops here with an error. The sponsor deal
            // already fetched is dropped, _deals is left untouched and FullyLoaded is not changed.
            if (result == null || result.deals == null)
            {
                IsLoading = false;
                HasErrors = true;
                Message = "No Internet Connection. Please find a stronger signal and swipe down to refresh deals.";
                return;
            }
            
            var deals = result.deals;
            // An empty page is an error only when nothing was loaded before; otherwise a page
            // shorter than _pageSize marks the end. Example: a page size of 20 with 7 deals on
            // page 3 sets FullyLoaded. An empty first page never sets FullyLoaded.
            if (deals.Count() == 0 && _deals == null)
            {
                HasErrors = true;
                Message = "Oops, looks like we don't have any deals to show.";
            }
            else if (deals.Count() < _pageSize)
            {
                FullyLoaded = true;
            }

            // only update the timestamp if necessary.
            // if null, it wasn't cached.
            // if not equal, something changed and the cache needs to be updated
            if (string.IsNullOrEmpty(AuthUserSettings.TimeStamp) || AuthUserSettings.TimeStamp != result.TimeStamp)
            {
                AuthUserSettings.TimeStamp = result.TimeStamp;
            }

            // The sponsor deal is appended to _deals before the page's deals are added, so it
            // shows in front of them.
            if (sponsorDeal != null)
            {
                if (_deals == null)
                {
                    _deals = new List<DealModel>();
                }

                _deals = _deals.Concat(new List<DealModel> { _dealViewModelFactory(sponsorDeal.ToDealUI()) });
            }

            var viewModels = deals.Select((DealDto deal) => _dealViewModelFactory(deal)).ToList();
            // Deals stores the list in _deals, so the next page is added after these deals.
            Deals = _deals?.Concat(viewModels) ?? viewModels;
            NumOfDeals = result.MaxDeals + " items";
            IsLoading = false;
        }

        /// <summary>
        /// Starts a new listing as async void, so callers cannot await the load. The filter ids are
        /// read from AuthUserSettings, where 0 means none, and the list and end flag are cleared
        /// before fetching the given page.
        /// </summary>
        public async void SetDeals(int pageIndex, int pageSize, Sort.SortBy sortBy)
        {
            _deals = null;
            _fullyLoaded = false;
            _pageIndex = pageIndex;
            _pageSize = pageSize;
            _sortBy = sortBy;
            _catId = AuthUserSettings.PageCategoryID == 0 ? null : AuthUserSettings.PageCategoryID;
            _storeId = AuthUserSettings.PageStoreID == 0 ? null : AuthUserSettings.PageStoreID;
            _tagId = AuthUserSettings.PageTagID == 0 ? null : AuthUserSettings.PageTagID;
            // reset timestamp on new filter to get back all deals and not just ones changed since last refresh
            AuthUserSettings.TimeStamp = null;
            await FetchDeals();

            await SendCoreSignal();
        }

        /// <summary>
        /// Fire-and-forget wrapper that stores the opt-in status for the device Udid in
        /// AuthUserSettings.IsOptId.
        /// </summary>
        public async void CheckCore()
        {
            await CheckCore(AuthUserSettings.Udid);
        }

        /// <summary>
        /// Sends a DealDetail signal with the deal id only when IsOptId is already known; unlike
        /// SendCoreSignal, it never fetches the opt-in status.
        /// </summary>
        public async void SendDealDetailCoreSignal(int dealId)
        {
            var ev = "DealDetail";
            var action = "dealId";
            var label = dealId.ToString();

            if (AuthUserSettings.IsOptId != null)
            {
                await SendDetailCoreSignal(ev, action, label);
            }
        }

        /// <summary>
        /// Moves to the next page; when the fetch fails the page number goes back, so a retry asks
        /// for the same page.
        /// </summary>
        public async Task AddDeals()
        {            
            ++_pageIndex;
            await FetchDeals();
            if (HasErrors)
            {
                --_pageIndex;
            }
            // Tracking uses the page index after any rollback, so a failed load reports the
            // previous page number.
            await SendCoreSignal();

            GASConnect.Track_App_Event("Internal Action", "Deal River", "Infinite Scroll - " + _pageIndex);
        }

        private async Task SendDetailCoreSignal(string ev, string action, string label)
        {
            if (AuthUserSettings.IsOptId != null)
            {
                await _coreService.SendCoreSignal(ev, action, label);
            }
        }

        /// <summary>
        /// When the search service returns null, the previous Suggestions stay in place and the
        /// error message is set instead.
        /// </summary>
        public async void Suggest(string suggestTerm)
        {
            HasErrors = false;
            Message = String.Empty;
            var suggestedTerms = await _searchService.Suggest(suggestTerm);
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
    }
}
