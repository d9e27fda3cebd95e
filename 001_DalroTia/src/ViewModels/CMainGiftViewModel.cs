/*
 * Backs the gift screen with its received and won tabs. The child's name comes from
 * StaticList.CurrentChildSession when the view model is built, then from the "CMainGift" message,
 * which CHomeViewModel.GetInfo sends with the child's full name. Setting SelectedViewModelIndex
 * sends a message to the matching tab page.
 */
using Xamarin.Forms;
using System.Windows.Input;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class CMainGiftViewModel : BaseViewModel
    {
        #region Constructor
        public CMainGiftViewModel()
        {
            HeaderTitle = "Cadeaux";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            if(StaticList.CurrentChildSession != null)
            {
                ChildName = StaticList.CurrentChildSession.FullName;
            }
            MessagingCenter.Subscribe<string>(this, "CMainGift", sender =>
            {
                // The name in the message is used only once a child session exists. Until then,
                // the message is ignored.
                if (StaticList.CurrentChildSession != null)
                {
                    ChildName = sender;
                }
            });
        }
        #endregion
        #region Properties
        string childName;
        public string ChildName
        {
            get => childName;
            set
            {
                childName = value;
                OnPropertyChanged(nameof(ChildName));
            }
        }
        #endregion
        #region Command
        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
        #endregion
        private int _SelectedViewModelIndex;
        public int SelectedViewModelIndex
        {
            get => _SelectedViewModelIndex;
            set
            {
                _SelectedViewModelIndex = value;
                // Index 0 goes to the received gifts page and 1 to the won gifts page. Other
                // values send nothing.
                switch (value)
                {
                    case 0: MessagingCenter.Send("CGiftPage", "CGiftReceivedPage"); break;
                    case 1: MessagingCenter.Send("CGiftPage", "CGiftWonPage"); break;
                }

                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }
    }
}
