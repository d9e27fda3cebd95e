/*
 * Popup page that closes itself when tapped and opens the platform share sheet with fixed text,
 * title and link.
 */
using System;

using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Sharpnado.Shades;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSharePage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PSharePage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Tap handler that removes this popup from the popup navigation stack.
        /// </summary>
        async private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        async private void ShareAppl(object sender, EventArgs e)
        {
            // Opens the system share dialog, using one constant string for both text and title.
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = "GalleTec",
                Title = "GalleTec",
                Uri = "https://share.example/"
            });
        }
    }
}
