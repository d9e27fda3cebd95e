/*
 * View model for a settings screen. It fills the shared header with a title and a back arrow, and
 * exposes commands that pop the current page or open one of three popup pages through the base
 * class helper.
 */
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModelLocators {
    public class PAccountViewModel : BaseViewModel {

        /// <summary>
        /// Pops the top page off the navigation stack of the application's main page.
        /// </summary>
        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
        public PAccountViewModel()
        {
            HeaderTitle = "Paramètres";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
        }
        /// <summary>
        /// Each read of a command property builds a new Command around its handler. The handlers
        /// keep no state, so separate instances act the same.
        /// </summary>
        public ICommand LeftMenuCommand
        {
            get { return new Command(ReturnAsync); }
        }


        public ICommand ChangePinCodeCommand
        {
            get { return new Command(ChangePinCodeAsync); }
        }

        public ICommand ChangePasswordCommand
        {
            get { return new Command(ChangePasswordAsync); }
        }


        public ICommand ConfidentialityCommand
        {
            get { return new Command(ConfidentialityAsync); }
        }


        private async void ChangePinCodeAsync(object sender)
        {
            await NavigateToPopupPage(new PChangePinCodePage());
        }

        private async void ChangePasswordAsync(object sender)
        {
            await NavigateToPopupPage(new PChangePasswordPage());
        }

        private async void ConfidentialityAsync(object sender)
        {
            await NavigateToPopupPage(new PConfidentialityPopup());
        }
    }
}
