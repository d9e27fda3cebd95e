/*
 * Popup for PIN entry across the fields pin1 to pin4: typing into one moves focus to the next, and
 * a tap gesture closes the popup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PChangePinCodePage : PopupPage
    {
        public PChangePinCodePage()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Removes this page from the popup navigation stack rather than the regular page
            // stack.
            await Navigation.PopPopupAsync();
        }

        private void pin1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any non-empty text advances focus; clearing a field does not move focus back.
            if (e.NewTextValue.Length > 0) pin2.Focus();
        }
        private void pin2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length > 0) pin3.Focus();
        }
        
        private void pin3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length > 0) pin4.Focus();
        }

        /// <summary>
        /// Last field, so there is nowhere further to move focus.
        /// </summary>
        private void pin4_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
