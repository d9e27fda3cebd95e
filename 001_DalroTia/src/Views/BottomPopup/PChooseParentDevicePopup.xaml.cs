/*
 * Popup page that dismisses itself when its tap gesture fires, or via its button dismisses itself
 * and then opens the barcode page.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PChooseParentDevicePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PChooseParentDevicePopup()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Awaiting the dismissal first means the barcode page is opened only after the popup
            // has been removed.
            await Navigation.PopPopupAsync();
            await App.NavigateToPageWithLoading(new PBarCodePage());
        }
    }
}
