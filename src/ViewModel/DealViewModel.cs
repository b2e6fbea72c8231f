/*
 * Wraps a single DealModel for a detail view and adds a bindable IsBusy flag raised through
 * SetProperty.
 */
using Model;
using Xamarin.Forms;

namespace ViewModel
{
    public class DealViewModel : ViewModelBase
    {
        private bool _IsBusy;

        public DealModel Deal { get; set; }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        public DealViewModel(DealModel deal)
        {
            Deal = deal;
        }
    }
}
