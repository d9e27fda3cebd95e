/*
 * A bottom popup page that loads its XAML layout and closes when the tap handler wired in that
 * layout fires.
 */
using System;

using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleButtonPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SingleButtonPopup()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Pops the most recently pushed popup, which is this page as long as no other popup
            // was pushed above it.
            await this.Navigation.PopPopupAsync();
        }
    }
}
