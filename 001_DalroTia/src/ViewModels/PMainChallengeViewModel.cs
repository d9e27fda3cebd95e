/*
 * Drives a two-tab challenge screen whose header shows a back arrow and an add icon. Each tab's
 * page publishes its item count, and whether adding is allowed, through MessagingCenter. The
 * constructor subscribes to both and keeps the counts and flags here. Selecting a tab notifies
 * that tab's page and recomputes the add icon from the flag of the tab now shown, so the icon
 * follows the active tab.
 */
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PMainChallengeViewModel : BaseViewModel
    {
        private int toDoChallengeCount = 0;

        public int ToDoChallengeCount
        {
            get { return toDoChallengeCount; }
            set
            {
                toDoChallengeCount = value;
                OnPropertyChanged("ToDoChallengeCount");
            }
        }

        private int toValidateChallengeCount = 0;

        public int ToValidateChallengeCount
        {
            get { return toValidateChallengeCount; }
            set
            {
                toValidateChallengeCount = value;
                OnPropertyChanged("ToValidateChallengeCount");
            }
        }

        /// <summary>
        /// Last add-allowed flag received for each tab. Each stays false until its tab page
        /// reports.
        /// </summary>
        bool isVisibleAddToDoTab = false;
        bool isVisibleAddToValidateTab = false;

        public ICommand RightMenuCommand => new Command(AddChallengeasync);
        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        int _SelectedViewModelIndex;
        public int SelectedViewModelIndex
        {
            get { return _SelectedViewModelIndex; }
            set
            {
                _SelectedViewModelIndex = value;

                // Index 0 and 1 send a message keyed by the page name, with a fixed string as
                // sender, so only that tab's subscriber reacts. Other indexes send nothing.
                switch (value)
                {
                    case 0:
                        MessagingCenter.Send("from MainChallenge", "PChallengeToDoPage");
                        break;
                    case 1:
                        MessagingCenter.Send("from MainChallenge", "PChallengeToValidatePage");
                        break;
                    default:
                        break;
                }

                UpdateRightMenuVisibility();

                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }

        async void AddChallengeasync()
        {
            await NavigateToPageWithLoading(new PAddChallange());
        }



        /// <summary>
        /// Copies the current tab's flag into IsVisibleIconMenuRight. For an index outside 0 and 1,
        /// the icon keeps its last state.
        /// </summary>
        void UpdateRightMenuVisibility()
        {
            switch (SelectedViewModelIndex)
            {
                case 0:
                    IsVisibleIconMenuRight = isVisibleAddToDoTab;
                    break;

                case 1:
                    IsVisibleIconMenuRight = isVisibleAddToValidateTab;
                    break;

                default:
                    break;
            }
        }

        public PMainChallengeViewModel()
        {

            HeaderTitle = "Développement personnel";

            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            IconMenuRight = "addNew.png";

            MessagingCenter.Subscribe<string, bool>(this, "PMainChallengeViewModel_ToDo", (sender, arg) =>
            {
                ToDoChallengeCount = Convert.ToInt32(sender);
                isVisibleAddToDoTab = arg;
                UpdateRightMenuVisibility();
            });

            MessagingCenter.Subscribe<string, bool>(this, "PMainChallengeViewModel_ToValidate", (sender, arg) =>
            {
                ToValidateChallengeCount = Convert.ToInt32(sender);
                isVisibleAddToValidateTab = arg;
                UpdateRightMenuVisibility();
            });
        }
    }
}
