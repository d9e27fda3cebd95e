/*
 * Help popup page, built from compiled XAML, that dismisses itself when its tap gesture fires.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PHelpCenterPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PHelpCenterPage()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Removes the topmost popup from the popup stack, which closes this page while it is
            // on top.
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation);
        }
    }
}
