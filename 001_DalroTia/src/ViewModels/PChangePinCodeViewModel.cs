using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using System;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Sets a new parent PIN from four one-digit boxes, as the PIN confirmation after sign-up does.
    /// </summary>
    public class PChangePinCodeViewModel : BaseViewModel
    {
        private readonly IParentServices parentServices;
        string pinC1;
        string pinC2;
        string pinC3;
        string pinC4;

        public ICommand SaveCommand => new Command(SavePinAsync);

        public string PinC1 { get => pinC1; set { pinC1 = value; OnPropertyChanged(nameof(PinC1)); } }
        public string PinC2 { get => pinC2; set { pinC2 = value; OnPropertyChanged(nameof(PinC2)); } }
        public string PinC3 { get => pinC3; set { pinC3 = value; OnPropertyChanged(nameof(PinC3)); } }
        public string PinC4 { get => pinC4; set { pinC4 = value; OnPropertyChanged(nameof(PinC4)); } }

        public PChangePinCodeViewModel(IParentServices parentServices)
        {
            this.parentServices = parentServices;
        }

        async void SavePinAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // A null box concatenates as empty, so "1"+null+"3"+"4" gives "134", length 3,
                // which is rejected. Only the total length is checked: "12"+"3"+"4"+null also
                // reaches 4.
                string pin = PinC1 + PinC2 + PinC3 + PinC4;
                if (pin.Length < 4)
                {
                    App.ShowCustomToast("Invalid pin, minimum length : 4", Color.White, Color.Red);
                }
                else
                {
                    var response = await parentServices.UpdatePinParent(new ParentPinUpdate { IdParent = Settings._codeIdParentKey, Pin = pin });
                    // The local copy changes only after the server accepts the PIN, so a failed
                    // save leaves the old PIN in force locally.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The logout PIN and the Android blockers check this copy.
                        Settings._PinCodeParent = pin;
                        App.ShowCustomToast("Modifications enregistrées", Color.White, Color.FromHex("#00FF00"));
                        await ClosePopUpAsync();
                    }
                    else
                    {
                        App.ShowCustomToast("Save pin error !", Color.White, Color.Red);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            // This is reset after both success and failure, so the button works again.
            IsBusy = false;
        }
    }
}
