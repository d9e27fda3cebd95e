using System;
using System.Linq;
using DalroTia.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PModePopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PModePopUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the drag handle is tapped.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        /// <summary>
        /// The bound view model updates the child's mode and closes the popups.
        /// </summary>
        private void Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.CurrentSelection.FirstOrDefault() is ModeApp mode)
                MessagingCenter.Send(mode.Id.ToString(), "PModeViewModel");
        }
    }
}
