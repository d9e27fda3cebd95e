/*
 * Handles the confirm button of the fun-time popup. It records a usage window that starts now and
 * lasts FunTimeConvert.TimeMinutes minutes, and it resets two flags in Settings. It then closes
 * the popup and asks a platform service to send the app to the background.
 */
using System;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class CFunTimePopupViewModel : BaseViewModel
    {
        #region Commands
        #region Done Button Command
        public ICommand DoneCommand => new Command(GoFunTime);
        
        #endregion

        #endregion

        #region Methods
        #region Methods Clicks Events
        /// <summary>
        /// starts the fun time and sends the app to background
        /// </summary>
        private async void GoFunTime(object obj)
        {
            // End of the window: at 14:00 with TimeMinutes 30, the stored end is 14:30.
            DateTime dateTime =  DateTime.Now.AddMinutes(FunTimeConvert.TimeMinutes);
            Settings._DateStartUseApps = DateTime.Now.ToString();
            Settings._DateEndUseApps = dateTime.ToString();
            Settings._IsUpdatedTimeWon = false;
            Settings._StatusInitSwitch = true;
            //child choose fun time launch and sent app background
            await ClosePopUpAsync();
            DependencyService.Get<ISentAppToBackground>().GoToBackground();
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Starts from the value held in StaticList when the view model is created.
        /// </summary>
        private FunTimeConvertMessage funTimeConvert = StaticList.FunTimeConvert;

        public FunTimeConvertMessage FunTimeConvert
        {
            get => funTimeConvert;
            set
            {
                funTimeConvert = value;
                OnPropertyChanged(nameof(FunTimeConvert));
            }
        }
        #endregion

    }
}
