using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PForgotPasswordPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PForgotPasswordPage()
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
