using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PConfirmDeleteDrawerPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PConfirmDeleteDrawerPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the drag handle is tapped or the close button clicked.
        /// </summary>
        private async void Close_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
