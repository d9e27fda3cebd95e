/*
 * Hosts a barcode scanner in a popup that closes itself when a code is read and then broadcasts
 * the decoded text through MessagingCenter.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanPopupPage : PopupPage
    {
        public ScanPopupPage()
        {
            InitializeComponent();
        }
        private void scanView_OnScanResult(Result result)
        {
            // Popup navigation touches the UI, so closing and sending are posted to the main
            // thread.
            Device.BeginInvokeOnMainThread(new Action(async () =>
            {
                // Awaiting the pop means listeners receive the text only after the popup has
                // closed.
                await PopupNavigation.Instance.PopAsync(true);
                // Listeners must subscribe with sender type string and message "CScanQR"; the
                // decoded text arrives as the sender.
                MessagingCenter.Send<string>(result.Text, "CScanQR");
            }));
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
           {
               await PopupNavigation.Instance.PopAsync(true);

           });
            // The popup closes itself, so the back press is marked as handled.
            return true;
        }
    }
}
