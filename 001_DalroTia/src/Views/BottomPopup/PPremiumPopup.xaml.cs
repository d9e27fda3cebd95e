/*
 * A popup page built from compiled XAML whose tap handler closes it by popping the popup
 * navigation stack.
 */
using Rg.Plugins.Popup.Pages;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PPremiumPopup : PopupPage
    {
        public PPremiumPopup()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // This pops the topmost popup, so it closes this page only while this page is on top.
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation);
        }
    }
}
