// DalroTia/Views/BottomPopup/PAddCreditPopup.xaml.cs
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PAddCreditPopup : PopupPage
    {
        public PAddCreditPopup()
        {
            // Builds the page's compiled XAML layout, which must happen before any element
            // declared in that markup can be used.
            InitializeComponent();
        }

        /// <summary>
        /// Closes the popup whenever the tap event fires.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passing true animates the dismissal; the call removes the top popup from the popup
            // stack.
            await Navigation.PopPopupAsync(true);
        }
    }
}
