using Configuration;
using Service;
using Xamarin.Forms;

namespace ViewModel
{
    /// <summary>
    /// The AdChoices switch: opted in while the choice is unknown; a change is stored and sent to
    /// the opt-out service.
    /// </summary>
    public class IsOptInViewModel : ViewModelBase
    {
        public bool IsOptIn
        {
            get { return AuthUserSettings.IsOptId ?? true; }
            set
            {
                if (AuthUserSettings.IsOptId == value)
                    return;

                AuthUserSettings.IsOptId = value;
                DependencyService.Get<ICoreOptService>().SetOptIn(AuthUserSettings.Udid, value);
                OnPropertyChanged();
            }
        }
    }
}
