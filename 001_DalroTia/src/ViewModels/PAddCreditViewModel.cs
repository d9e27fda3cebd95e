/*
 * Backs a popup where the parent picks a credit amount for the currently clicked child and sends
 * it. The amount lives in SliderValue, and any change to it hides an error that is showing. The
 * two step commands move it by one, never below 0 or above the configured maximum. AddCredit
 * rejects zero, builds a Credit for StaticList.ChildItemClicked and posts it through the injected
 * service. An OK status shows a toast and closes the popup; any other status shows the error text.
 * IsBusy stops a second tap from sending while a request is running.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using DalroTia.Models;
using DalroTia.Utils;
using DalroTia.Interfaces;
using Xamarin.Forms;
using System.Windows.Input;


namespace DalroTia.ViewModels
{
    public class PAddCreditViewModel : BaseViewModel
    {
        public readonly IAddCreditServices _IAddCreditServices;
        /// <summary>
        /// Read once from StaticList when the object is built; AddChValueasync reads StaticList
        /// directly rather than this field.
        /// </summary>
        private int maxFreeCredit = StaticList.ConfigMaxValue.MaxFreeCredit;

        private bool isVisibleError;
        public bool IsVisibleError
        {
            get => isVisibleError;
            set
            {
                isVisibleError = value;
                OnPropertyChanged("IsVisibleError");
            }
        }

        private string errorMsg;
        public string ErrorMsg
        {
            get => errorMsg;
            set
            {
                errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        private double sliderValue;
        public double SliderValue
        {
            get => sliderValue;
            set
            {
                sliderValue = value;

                // Editing the amount dismisses a stale error, so the message does not stay up
                // after the user corrects it.
                if (IsVisibleError)
                    IsVisibleError = false;

                OnPropertyChanged("SliderValue");
            }
        }

        public int MaxFreeCredit
        {
            get => maxFreeCredit;
            set => maxFreeCredit = value;
        }

       

        /// <summary>
        /// Each read of these properties builds a new Command around the same method.
        /// </summary>
        public ICommand AddCredit => new Command(AddCreditasync);
        public ICommand SubChValue => new Command(SubChValueasync);
        public ICommand AddChValue => new Command(AddChValueasync);

        public PAddCreditViewModel(IAddCreditServices addCreditServices)
        {
            _IAddCreditServices = addCreditServices;

            // Runs on the thread pool and is not awaited, so the constructor returns before
            // GetInfo ends.
            Task.Run(() => { return GetInfo(); });
        }

        public async Task GetInfo()
        {
        }

        public async void AddCreditasync()
        {
            // A tap that arrives while a request is in flight returns at once and sends nothing.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // Zero is refused before any request is made. IsBusy is reset here because this
                // return skips the reset at the end of the method.
                if(SliderValue == 0)
                {
                    ErrorMsg = "Merci d’entrer un montant entre 1 et 40 crédit";
                    IsVisibleError = true;
                    IsBusy = false;
                    return;
                }

                // Convert.ToInt32 rounds to the nearest integer, and a half goes to the even
                // neighbour: 2.5 sends 2 and 3.5 sends 4.
                Credit credit = new Credit
                {
                    ChildId = StaticList.ChildItemClicked.Id,
                    FrequencyId = 1,
                    Value = Convert.ToInt32(SliderValue)
                };

                var output = await _IAddCreditServices.AddCredit(credit);

                if (output.StatusCode == HttpStatusCode.OK)
                {
                    App.ShowCustomToast("Crédit envoyé", Color.White, Color.FromHex("#00FF00"));
                    ClosePopUp();
                }                    
                else
                {
                    // Every non-OK status is reported with this daily-cap text, whatever the
                    // server's reason.
                    ErrorMsg = "Vous pouvez offrir maximum 40 crédits par jour";
                    IsVisibleError = true;
                }
                   
            }
            catch (Exception ex)
            {
                // Errors are shown with the class name, and control then falls through to clear
                // IsBusy.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);               
            }
            IsBusy = false;
        }

      
        private void SubChValueasync()
        {
            // The step down is skipped below 1, so this command never takes the value under 0: 0.5
            // stays 0.5.
            if(SliderValue >= 1)
            SliderValue -= 1;
        }

        private void AddChValueasync()
        {
            // With a maximum of 10, a value of 9 becomes 10, but 10 stays at 10.
            if (SliderValue + 1 <= StaticList.ConfigMaxValue.MaxFreeCredit)
                SliderValue += 1;
        }
    }
}
