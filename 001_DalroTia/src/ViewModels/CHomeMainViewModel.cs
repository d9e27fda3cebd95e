using Xamarin.Forms;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Child tab host: 0 home, 1 galaxy, 2 received challenges, 3 profile. Other screens switch
    /// the tab through the "CHomeMainPageIndex" message, whose sender is the index as text.
    /// </summary>
    public class CHomeMainViewModel : BaseViewModel
    {
        #region Constructor
        public CHomeMainViewModel()
        {
            MessagingCenter.Subscribe<string>(this, "CHomeMainPageIndex", sender =>
            {
                if (int.TryParse(sender, out int index))
                {
                    Device.BeginInvokeOnMainThread(() => SelectedViewModelIndex = index);
                }
            });
        }
        #endregion

        #region Properties
        private int _SelectedViewModelIndex;
        public int SelectedViewModelIndex
        {
            get => _SelectedViewModelIndex;
            set
            {
                _SelectedViewModelIndex = value;
                // Each tab is told to reload its data when it is shown.
                switch (value)
                {
                    case 0: MessagingCenter.Send("CHomeMainPage", "CHomePage"); break;
                    case 2: MessagingCenter.Send("CHomeMainPage", "CChallengeReceivedPage"); break;
                    case 3: MessagingCenter.Send("CHomeMainPage", "CProfileViewModel"); break;
                }

                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }
        #endregion
    }
}
