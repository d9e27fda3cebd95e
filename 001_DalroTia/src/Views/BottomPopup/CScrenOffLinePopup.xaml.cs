/*
 * Popup page that, when tapped, zeroes the saved offline coin and time counters and then closes
 * itself.
 */
using System;
using DalroTia.Utils;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CScrenOffLinePopup : PopupPage
    {

        public CScrenOffLinePopup()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Both counters are cleared before the popup is removed, so they already read zero
            // once it closes.
            DalroTia.Utils.Settings._CoinsWonOffLine = 0;
            DalroTia.Utils.Settings._TimeOffLine = 0;
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }
    }
}
