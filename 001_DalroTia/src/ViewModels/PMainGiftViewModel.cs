/*
 * Runs a two-tab gifts screen for sent and received gifts. Tab pages report a count and an
 * add-allowed flag through MessagingCenter, and the header's add icon reflects the flag of the
 * selected tab. Selecting a tab sends a message keyed by that tab page's name. The add icon opens
 * the gift creation page through the loading navigation helper, and the back arrow pops the
 * current page.
 */
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PMainGiftViewModel : BaseViewModel
    {
        private int sentGiftCount = 0;

        public int SentGiftCount
        {
            get { return sentGiftCount; }
            set
            {
                sentGiftCount = value;
                OnPropertyChanged("SentGiftCount");
            }
        }

        private int gotGiftCount = 0;

        public int GotGiftCount
        {
            get { return gotGiftCount; }
            set
            {
                gotGiftCount = value;
                OnPropertyChanged("GotGiftCount");
            }
        }

        /// <summary>
        /// Add-allowed flag for each tab. These are set only by the subscriptions below and read by
        /// UpdateRightMenuVisibility.
        /// </summary>
        bool isVisibleAddSentTab = false;
        bool isVisibleAddGotTab = false;

        public ICommand RightMenuCommand => new Command(AddGiftasync);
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
                // The backing field is set first so that UpdateRightMenuVisibility, which reads
                // the property, sees the new index.
                _SelectedViewModelIndex = value;

                switch (value)
                {
                    case 0:
                        MessagingCenter.Send("From MainGift", "PGiftSentPage");
                        break;
                    case 1:
                        MessagingCenter.Send("From MainGift", "PGiftGotPage");
                        break;
                    default:
                        break;
                }

                UpdateRightMenuVisibility();

                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }

        async void AddGiftasync()
        {
            await NavigateToPageWithLoading(new PAddGiftPage());
        }

        void UpdateRightMenuVisibility()
        {
            switch (SelectedViewModelIndex)
            {
                case 0:
                    IsVisibleIconMenuRight = isVisibleAddSentTab;
                    break;

                case 1:
                    IsVisibleIconMenuRight = isVisibleAddGotTab;
                    break;

                default:
                    break;
            }
        }

        public PMainGiftViewModel()
        {
            HeaderTitle = "Cadeaux";

            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            IconMenuRight = "addNew.png";

            // The subscriptions stay registered for this instance. The sender is the count as
            // text: "0" with false sets SentGiftCount to 0 and hides the add icon while the sent
            // tab is selected.
            MessagingCenter.Subscribe<string, bool>(this, "PMainGiftViewModel_Sent", (sender, arg) =>
            {
                SentGiftCount = Convert.ToInt32(sender);
                isVisibleAddSentTab = arg;
                UpdateRightMenuVisibility();
            });

            MessagingCenter.Subscribe<string, bool>(this, "PMainGiftViewModel_Got", (sender, arg) =>
            {
                GotGiftCount = Convert.ToInt32(sender);
                isVisibleAddGotTab = arg;
                UpdateRightMenuVisibility();
            });

        }
    }
}
