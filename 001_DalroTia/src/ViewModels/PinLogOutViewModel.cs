/*
 * Ends a child session on the device once the parent's PIN is entered. The typed PIN must equal
 * the one cached in Settings by PHomeViewModel.GetData, and the device must have internet access.
 * If a usage timing is open, its end time is recorded. Then StaticList.SyncGate is held while
 * pending child data is pushed through WatchDogServices, the child session settings are cleared,
 * the blocking service is stopped and the local database is dropped. Afterwards the app goes to
 * PHomePage, or to ParentChildChoicePage when no parent id is stored. IsBusy blocks a second run
 * while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PinLogOutViewModel: BaseViewModel
    {
        //Variables
        private readonly DalroTia.Services.WatchDogServices watchDog;



        public ICommand PinClick => new Command(PickClicked);
        public ICommand DeleteClick => new Command(DeleteClicked);
        public ICommand DoneClick => new Command(LogOutasync);
        private string stringPinCode = string.Empty;
        private bool isVisibleOk;

        public string StringPinCode
        {
            get => stringPinCode; set
            {
                stringPinCode = value;
                OnPropertyChanged(nameof(StringPinCode));
            }
        }
        public bool IsVisibleOk
        {
            get => isVisibleOk; set
            {
                isVisibleOk = value;
                OnPropertyChanged(nameof(IsVisibleOk));
            }
        }

        public PinLogOutViewModel( DalroTia.Services.WatchDogServices watchDog )
        {
            this.watchDog = watchDog;
        }
      

        /// <summary>
        /// Uses the same four-digit input rule as the PIN creation screen: append up to four
        /// digits, and show OK at exactly four.
        /// </summary>
        public void PickClicked(object sender)
        {

            if (StringPinCode.Length < 4)
            {
                var num = sender as string;
                StringPinCode = StringPinCode + num;

                if (StringPinCode.Length == 4)
                { IsVisibleOk = true; }


            }

        }

        public void DeleteClicked()
        {
            if (!string.IsNullOrEmpty(StringPinCode))
            {
                StringPinCode = StringPinCode.Remove(StringPinCode.Length - 1);
                if (StringPinCode.Length < 4)
                {
                    IsVisibleOk = false;
                }

            }
        }
        /// <summary>
        /// Every path ends with IsBusy false. The early returns reset it themselves, and the
        /// normal, wrong-PIN and exception paths reach the final assignment.
        /// </summary>
        public async void LogOutasync()
        {
            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                try
                {
                    // An empty cached PIN matches nothing, so no session can be ended until the
                    // parent's info has been loaded. The comparison is an exact, case-sensitive
                    // string match.
                    if (!string.IsNullOrEmpty(Settings._PinCodeParent)&& StringPinCode.Equals(Settings._PinCodeParent))
                    {
                        //Check in good pin code   
                        //Check internet connectivity
                        var accessType = Connectivity.NetworkAccess;

                        // Connectivity is checked before anything is pushed or wiped, so offline
                        // devices keep their pending data.
                        if (accessType != NetworkAccess.Internet)
                        {
                            await Application.Current.MainPage.DisplayAlert("Info", "You don't have connection", "Ok");
                            IsBusy = false;
                            return;
                        }
                        //Check Banner status 
                        if (Settings._StatusInitSwitch)
                        {
                            //Save End Time
                            Settings._DateEndUseApps = DateTime.Now.ToString();

                            //Save Time Diff 
                            var TimeDifference = Convert.ToDateTime(Settings._DateEndUseApps) - Convert.ToDateTime(Settings._DateStartUseApps);

                            //Setting back the status of Observable varibale 
                            Settings._StatusInitSwitch = false;
                        }

                        // No home sync runs between the first push and the end of the wipe.
                        await StaticList.SyncGate.WaitAsync();
                        try
                        {
                            //Push pending dat to server
                            await watchDog.PushServerChildTimeWon();
                            await watchDog.PushServerChildScreenLock();
                            await watchDog.PushServerChildSessionResponses();


                            //Stop Service
                            Settings._IsChildSession = false;
                            // A child id of 0 together with a false session flag marks that no
                            // child session is active.
                            Settings._childIdKey = 0;
                            DependencyService.Get<IBlockApplications>().StopServiceRunning();


                            //Drop Database 
                            await watchDog.DropDatabase();
                        }
                        finally
                        {
                            StaticList.SyncGate.Release();
                        }
                        // A parent id of 0 means no parent account is stored on this device, so
                        // the user is sent to the choice page instead of the parent home.
                        if (Settings._codeIdParentKey == 0)
                        {
                            await App.NavigateToRootWithLoading(new ParentChildChoicePage(), false);
                            IsBusy = false;
                            return;
                        }
                        await App.NavigateToRootWithLoading(new PHomePage(), false);
                    }
                    else
                    {
                        App.ShowCustomToast("Error Code Error Pin", Color.White, Color.Red);
                    }

                }
                catch (Exception ex)
                {
                    App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
                }
            }

            IsBusy = false;
        }
        private void ClosePopUpasync(object obj)
        {
            ClosePopUp();
        }
    }
}
