/*
 * Shows the last free credit from the current child session; closing stores its id in settings as
 * seen, then dismisses the popup.
 */
using DalroTia.Utils;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class CFreeCreditPopupViewModel : BaseViewModel
    {
        string credit = StaticList.CurrentChildSession.LastFreeCredit;
        public string Credit { get => credit; set { credit = value; OnPropertyChanged(nameof(Credit)); } }

        public ICommand ClosePopupCommand => new Command(CloseAsync);



        private async void CloseAsync(object obj)
        {
            // Storing the id marks this free credit as already shown.
            Settings._LastFreeCreditSeenId = StaticList.CurrentChildSession.LastFreeCreditId;
            await Application.Current.MainPage.Navigation.PopPopupAsync();
        }



    }
}
