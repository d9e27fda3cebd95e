/*
 * Popup page whose tap handler zeroes the coin and time spend values in Settings, then closes the
 * topmost popup.
 */
using System;
using DalroTia.Utils;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Application;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CFunTimeHomePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CFunTimeHomePopup()
        {
            InitializeComponent();
        }
        
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Both counters are cleared before the popup is dismissed, so code that reads Settings
            // after it closes sees zero.
            Settings._CoinsSpend = 0;
            Settings._TimeSpend = 0;
            await Current.MainPage.Navigation.PopPopupAsync();
        }
    }
}
