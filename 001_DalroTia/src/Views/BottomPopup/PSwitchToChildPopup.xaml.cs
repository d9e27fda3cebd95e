/*
 * Code-behind for a popup whose tap handler dismisses the topmost popup through the
 * Rg.Plugins.Popup navigation extension.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalroTia.Models;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSwitchToChildPopup
    {
        public PSwitchToChildPopup()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passing true animates the dismissal.
            await Navigation.PopPopupAsync(true);
        }
    }
}
