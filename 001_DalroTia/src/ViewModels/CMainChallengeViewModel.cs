/*
 * Backs the challenge screen with its received and archived tabs. Setting SelectedViewModelIndex
 * sends a message to the matching tab page. The back arrow is hidden when
 * StaticList.NavigateFromChildMenu is set, and otherwise pops the navigation stack.
 */
using Xamarin.Forms;
using System.Windows.Input;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class CMainChallengeViewModel : BaseViewModel
    {
        #region Constructor
        public CMainChallengeViewModel()
        {
            HeaderTitle = "Développement personnel";
            IsVisibleIconMenuLeft = !StaticList.NavigateFromChildMenu;
            IconMenuLeft = "returnArrow.png";
        }
        #endregion

        #region Command
        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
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
                // Only 0 and 1 send a message; any other index just stores the value and raises
                // the change notification.
                switch (value)
                {
                    case 0: MessagingCenter.Send("CChallangePage", "CChallengeReceivedPage"); break;
                    case 1: MessagingCenter.Send("CChallangePage", "CChallengeArchivedPage"); break;
                }

                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }
        #endregion
    }
}
