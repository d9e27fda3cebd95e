/*
 * Bottom popup that closes when tapped, and whose button closes it and then opens the bar code
 * page through App.NavigateToPageWithLoading.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PChooseChildDevicePopup
    {
        public PChooseChildDevicePopup()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopPopupAsync(true);
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopPopupAsync(true);
            // Awaited after the pop completes, so the bar code page opens only once this popup is
            // gone.
            await App.NavigateToPageWithLoading(new PBarCodePage());
        }
    }
}
