/*
 * Popup page that loads its XAML layout when constructed and closes itself when its tap gesture
 * fires.
 */
using System;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PChangePasswordPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PChangePasswordPage()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Removes the topmost popup from the popup stack, which is this page while it is
            // showing.
            await Navigation.PopPopupAsync();
        }
    }
}
