/*
 * Lists the app modes available to the currently selected child and applies the one the user
 * confirms. The constructor starts loading on a background task, which fills ListModeApp from the
 * mode service. Confirmation arrives as a MessagingCenter message carrying the mode id as text. A
 * successful update sends a message keyed to the home page and closes the popup.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PModeViewModel : BaseViewModel
    {
        public readonly IModeServices _IModeServices;
        private ObservableCollection<ModeApp> _ListModeApp;
        public ObservableCollection<ModeApp> ListModeApp
        {
            get { return _ListModeApp; }
            set
            {
                _ListModeApp = value;
                OnPropertyChanged("ListModeApp");
            }
        }

        public PModeViewModel(IModeServices modeServices)
        {
            _IModeServices = modeServices;
            // GetInfo is async void, so this task finishes at its first await. Any failure is
            // handled inside GetInfo rather than observed here.
            Task.Run(() =>
            {
                GetInfo();
            });
            MessagingCenter.Subscribe<string>(this, "PModeViewModel",(sender)=> 
            {
                ConfirmPressedCommandasync(Convert.ToInt32(sender));
            });
        }

        async void GetInfo()
        {
            try
            {
                ResponseMessageObject response = await _IModeServices.GetAllModeApp(StaticList.PChildClickedId);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    List<ModeApp> listModeApp = response.MyObject as List<ModeApp>;
                    // An empty or non-OK result leaves ListModeApp as it was, which is null on the
                    // first load.
                    if (listModeApp.Count > 0)
                    {
                        ListModeApp = new ObservableCollection<ModeApp>(listModeApp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

        }

        async void ConfirmPressedCommandasync(int idMode)
        {
            // A confirmation arriving while an update is running is dropped, not queued.
            if (IsBusy)
                return;
            
            IsBusy = true;

            try
            {
                ResponseMessageObject response = await _IModeServices.UpdateChildlModeApp(StaticList.PChildClickedId,idMode);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Convert.ToBoolean gives false for a null object, so a missing value counts
                    // as a failed update. A non-OK status shows nothing at all.
                    if(Convert.ToBoolean(response.MyObject))
                    {
                        MessagingCenter.Send("From PMode", "PHomePage");
                        ClosePopUp();
                    }
                    else
                    {
                        App.ShowCustomToast("La mise à jour n'a pas été effectuée", Color.White, Color.Red);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

            IsBusy = false;
        }
    }
}
