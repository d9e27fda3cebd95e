/*
 * Page code-behind that builds its compiled XAML layout and opens an information popup through the
 * app-wide popup navigation helper.
 */
using DalroTia.Views.PopUpAnimation;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PConfirmationPin : ContentPage
    {
        public PConfirmationPin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Async void fits the event-handler signature while still awaiting the popup navigation.
        /// </summary>
        private async void OpenInfoPopup(object sender, System.EventArgs e)
        {
            await App.NavigateToPopupPage(new CodePinInfoPopup());
        }
    }
}
