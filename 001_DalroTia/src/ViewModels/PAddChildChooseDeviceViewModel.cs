/*
 * Backs the page where the parent chooses whether the child will use the parent's device or their
 * own. Each choice writes StaticList.IsParentDevice before opening its bottom popup, and the back
 * icon pops the page.
 */
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PAddChildChooseDeviceViewModel : BaseViewModel
    {
        #region Command
        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync(true);
        }
        public ICommand ParentDeviceCommand => new Command(ParentDeviceAsync);
        /// <summary>
        /// The flag is written before the await, so it already holds the choice when the popup
        /// opens.
        /// </summary>
        private async void ParentDeviceAsync(object obj)
        {
            StaticList.IsParentDevice = true;
            await NavigateToPopupPage(new Views.BottomPopup.PChooseParentDevicePopup());
        }
        public ICommand ChildDeviceCommand => new Command(ChildDeviceAsync);
        private async void ChildDeviceAsync(object obj)
        {
            StaticList.IsParentDevice = false;
            await NavigateToPopupPage(new Views.BottomPopup.PChooseChildDevicePopup());
        }
        #endregion

        public PAddChildChooseDeviceViewModel()
        {
            HeaderTitle = "Choix de l’appareil";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
        }
    }
}
