/*
 * Drives a four-digit PIN pad that is used twice. On the first screen the entered PIN is stored in
 * StaticList.PinCodeToConfirmate and PConfirmationPin is opened. On the second, the new entry must
 * equal the stored one, and is then sent to the server for the parent id kept in Settings. On
 * success the app navigates to PHomePage as the new root. PickClicked appends digits up to four,
 * DeleteClicked removes the last one, and IsVisibleOk is true only at four digits. The constructor
 * reads StaticList.ParentToCreate on a background task to show the parent's name and email, so
 * that value must be set before this view model is built.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using DalroTia.Views;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PinCodeViewModel  : BaseViewModel
    {
        //Variables
        public readonly IParentServices _IParentService;

      
        /// <summary>
        /// The key's command parameter is expected to be the digit as a string.
        /// </summary>
        public ICommand PinClick => new Command(PickClicked);
        public ICommand DeleteClick => new Command(DeleteClicked);
        /// <summary>
        /// DoneClick is for the first entry and DoneClickConfirm for the confirmation entry; both
        /// are backed by this same class.
        /// </summary>
        public ICommand DoneClick => new Command(ParentCreateClicked);
        public ICommand DoneClickConfirm => new Command(CreateParentConfirmasync);
        private string stringPinCode = string.Empty;
        private bool isVisibleOk;

        /// <summary>
        /// All four frame colours start LightGray, and nothing in this class changes them
        /// afterwards.
        /// </summary>
        public Color _ColorFrameOne;
        public Color _ColorFrameTwo;
        public Color _ColorFrameThree;
        public Color _ColorFrameFour;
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
        public Color ColorFrameOne
        {
            get => _ColorFrameOne; set
            {
                _ColorFrameOne = value;
                OnPropertyChanged(nameof(ColorFrameOne));
            }
        }
        public Color ColorFrameTwo
        {
            get => _ColorFrameTwo; set
            {
                _ColorFrameTwo = value;
                OnPropertyChanged(nameof(ColorFrameTwo));
            }
        }
        public Color ColorFrameThree
        {
            get => _ColorFrameThree; set
            {
                _ColorFrameThree = value;
                OnPropertyChanged(nameof(ColorFrameThree));
            }
        }
        public Color ColorFrameFour
        {
            get => _ColorFrameFour; set
            {
                _ColorFrameFour = value;
                OnPropertyChanged(nameof(ColorFrameFour));
            }
        }
        public string _FullNameParent;
        public string FullNameParent
        {
            get => _FullNameParent; set
            {
                _FullNameParent = value;
                OnPropertyChanged(nameof(FullNameParent));
            }
        }
        public string _EmailParent;
        public string EmailParent
        {
            get => _EmailParent; set
            {
                _EmailParent = value;
                OnPropertyChanged(nameof(EmailParent));
            }
        }


        public PinCodeViewModel(IParentServices parentservice)
        {
            //Variables Initiation
            _IParentService = parentservice;
            ColorFrameOne = Color.LightGray;
            ColorFrameTwo = Color.LightGray;
            ColorFrameThree = Color.LightGray;
            ColorFrameFour = Color.LightGray;
            // GetInfoParent runs off the calling thread, so FullNameParent and EmailParent may be
            // set just after construction returns.
            Task.Run(() => GetInfoParent());
        }

        /// <summary>
        /// Example: "12" plus "3" gives "123". A fourth digit gives "1234" and shows the OK button,
        /// and any further taps are ignored. A parameter that is not a string becomes null and adds
        /// nothing.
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

        /// <summary>
        /// An empty PIN is left untouched. Going from "1234" to "123" hides the OK button again.
        /// </summary>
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
        /// The PIN is cleared only after navigation completes, so the new page opens while the
        /// digits are still shown. Any exception is swallowed without a message.
        /// </summary>
        public async void ParentCreateClicked()
        {
           
              try
            {
               
                if (StringPinCode.Length < 4)
                {
                    App.ShowCustomToast("Invalid pin, minimum length : 4", Color.White, Color.Red);
                    return;
                }
                StaticList.PinCodeToConfirmate = StringPinCode;
                await NavigateToPageWithLoading(new PConfirmationPin());
                StringPinCode = string.Empty;
            } 
            catch (Exception e)
            {
                string err = e.Message;
            }
        }
        /// <summary>
        /// Three checks run in order: length, then a match with the first entry, then that
        /// ParentToCreate is set. If ParentToCreate is null, nothing is sent and no message is
        /// shown. The request uses the parent id from Settings, not from ParentToCreate.
        /// </summary>
        public async void CreateParentConfirmasync()
        {
           
               try
            {
               
                if (StringPinCode.Length < 4)
                {
                    App.ShowCustomToast("Invalid pin, minimum length : 4", Color.White, Color.Red);
                    return;
                }
                if (StringPinCode != StaticList.PinCodeToConfirmate)
                {
                    App.ShowCustomToast("Pin and confirm pin does not match", Color.White, Color.Red);
                    return;
                }
                if (StaticList.ParentToCreate != null)
                {

                    //Attribute info to model parent to be push and set pincode
                    ParentPinUpdate Ps = new ParentPinUpdate
                    {
                        IdParent = Settings._codeIdParentKey,
                        Pin = StringPinCode
                    };
                    var response = await _IParentService.UpdatePinParent(Ps);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // NavigateToRootWithLoading replaces the navigation root, so the PIN pages
                        // are not left underneath the home page.
                        await App.NavigateToRootWithLoading(new PHomePage(), false);
                        
                        return;
                    }
                    else
                    {
                        App.ShowCustomToast("Save pin error !", Color.White, Color.Red);
                        return;
                    }
                }
            } catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
        public async Task GetInfoParent()
        {
            var p = StaticList.ParentToCreate;
            // A char is used as the separator. Example: "Ann" + ' ' + "Lee" gives "Ann Lee".
            FullNameParent = p.FirstName + ' ' + p.LastName;
            EmailParent = p.Email;
        }
    }
}
