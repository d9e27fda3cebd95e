/*
 * Builds a popup page from its compiled XAML layout and closes it when a tap gesture in that
 * layout fires the handler.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PValidateChallengePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PValidateChallengePopup()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Removes the topmost popup from the popup stack, animating the close because the
            // argument is true.
            await Navigation.PopPopupAsync(true);
        }
    }
}
