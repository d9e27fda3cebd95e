using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PForgotPasswordCodePage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PForgotPasswordCodePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the drag handle is tapped.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Pops the topmost popup off the popup stack, which is this page while nothing has
            // opened above it.
            await Navigation.PopPopupAsync();
        }
    }
}
