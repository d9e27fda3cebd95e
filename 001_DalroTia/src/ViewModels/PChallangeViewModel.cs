/*
 * Loads the clicked child's challenges through the injected service and lets the parent validate
 * or delete them. GetData asks for the to-validate list and then the to-do list for
 * StaticList.PChildClickedId. It replaces each bound list and its Has flag only when that call
 * returns OK, and it broadcasts each count. Validating or deleting goes through popups whose
 * commands call the service. On success they send "PChallenge", which this view model subscribes
 * to, so both lists reload. IsBusy covers loads started by the constructor and by messages, and
 * IsBusyRefresh covers the refresh command.
 */
using System;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Shows the clicked child's challenges waiting for validation and still to do. Both lists
    /// reload on the "PChallenge" message and when the to-validate tab opens.
    /// </summary>
    public class PChallangeViewModel : BaseViewModel
    {

        #region Services

        public readonly IPChallengesServices pChallengesServices;

        #endregion
        #region FieldsVariables        
        #region Field


        private bool hasChallengeToValidate;

        private bool hasChallengeToDo;

        private ObservableCollection<Challenge> listChallengeToDo;

        private ObservableCollection<Challenge> listChallengeToValidate;

        private bool _IsBusy;

        private bool _IsBusyRefresh;


        #endregion
        #region Commands      

        /// <summary>
        /// Deleting takes two popups. The first popup's command opens a confirmation that names the
        /// challenge, and that confirmation's command deletes the challenge by its Id.
        /// </summary>
        public ICommand DeleteChallengeCommand => new Command<Challenge>(async (obj) =>
        {
            Command commandDelete = new Command(async () =>
            {
                // Not awaited, so the command returns before the request finishes.
                DeleteAsync(obj.Id);
            });

            Command commandCheckIfChallengeExist = new Command(async () =>
            {
       

                await ShowConfirmDeletePopup("Suppression Challenge", obj.Name, commandDelete);

            });

            await ShowDeletePopup(commandCheckIfChallengeExist);
        });

        private async void DeleteAsync(int obj)
        {
            try
            {
                ResponseMessageObject listResult = await pChallengesServices.RemoveChallange(obj);

                // On OK, the "PChallenge" message reloads both lists through the subscription in
                // the constructor. On any other status nothing happens and the popup stays open.
                if (listResult.StatusCode == HttpStatusCode.OK)
                {
                    MessagingCenter.Send("fromDeleteChallenge", "PChallenge");
                    ClosePopUp();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request ends in this retry toast.
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }

       

        public ICommand AddChallenge => new Command(AddChallengeasync);

        private async void AddChallengeasync()
        {
            await NavigateToPageWithLoading(new PAddChallange());
        }

        /// <summary>
        /// The command's parameter is ignored; it only refreshes the lists.
        /// </summary>
        public ICommand GetListChallenge => new Command<object>(GetListChallengeReresh);

        #endregion
        #endregion

        #region Properties

        public bool HasChallengeToValidate
        {
            get => hasChallengeToValidate;
            set
            {
                hasChallengeToValidate = value;
                OnPropertyChanged("HasChallengeToValidate");
            }
        }
        public bool HasChallengeToDo
        {
            get => hasChallengeToDo;
            set
            {
                hasChallengeToDo = value;
                OnPropertyChanged("HasChallengeToDo");
            }
        }
        private Challenge challengeClicked;

        /// <summary>
        /// Selecting a challenge in the list opens the same validation popup as its button.
        /// </summary>
        public Challenge ChallengeClicked
        {
            get => challengeClicked;
            set
            {
                challengeClicked = value;
                OnPropertyChanged("ChallengeClicked");
                // The null check keeps a cleared selection from opening a popup.
                if (value != null)
                    PopUpValidateChallengeAsync(value);
            }
        }
        public ICommand PopUpValidateChallenge => new Command<Challenge>((q) =>
        {
            PopUpValidateChallengeAsync(q);
        });

        public ObservableCollection<Challenge> ListChallengeToDo
        {
            get { return listChallengeToDo; }
            set
            {
                listChallengeToDo = value;
                OnPropertyChanged("ListChallengeToDo");
            }
        }

        public ObservableCollection<Challenge> ListChallengeToValidate
        {
            get { return listChallengeToValidate; }
            set
            {
                listChallengeToValidate = value;
                OnPropertyChanged("ListChallengeToValidate");
            }
        }

        public bool IsBusy
        {
            get => _IsBusy;
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsBusyRefresh
        {
            get => _IsBusyRefresh;
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged("IsBusyRefresh");
            }
        }

        #endregion



        #region Methods

        public PChallangeViewModel(IPChallengesServices addChallangeServices)
        {
            pChallengesServices = addChallangeServices;
            
            // The first load runs on the thread pool and is not awaited by the constructor.
            Task.Run(() =>
            {
                GetInfo();
            });

            // DeleteAsync and ConfirmChallengeasync both send this name, and each one triggers a
            // full reload.
            MessagingCenter.Subscribe<string>(this, "PChallenge", (sender) =>
            {
                Task.Run(() =>
                {
                    GetInfo();
                   
                });
            });
            MessagingCenter.Subscribe<string>(this, "PChallengeToValidatePage", (sender) =>
            {
                Task.Run(() =>
                {
                    GetInfo();
                });
            });
        }


        public async void GetInfo()
        {
            // GetData catches its own exceptions, so IsBusy is cleared even when a request fails.
            IsBusy = true;
            await GetData();

            IsBusy = false;
        }
     
        public async Task GetData()
        {
            try
            {
                ResponseMessageObject listResult = await pChallengesServices.GetPToValidateByIdChild(StaticList.PChildClickedId);

                if (listResult.StatusCode == HttpStatusCode.OK)
                {

                    // If MyObject is not a List<Challenge>, the cast yields null and Count throws.
                    // The catch then takes over and the to-do request is skipped.
                    var list1 = listResult.MyObject as System.Collections.Generic.List<Challenge>;

                    // The third argument tells whether this response has challenges.
                    MessagingCenter.Send(list1.Count.ToString(), nameof(PMsgType.PMainChallengeViewModel_ToValidate), list1.Count > 0);

                    if (list1.Count > 0)
                    {
                        ListChallengeToValidate = new ObservableCollection<Challenge>(list1);
                        HasChallengeToValidate = true;
                    }
                    else
                    {
                        // An empty response only clears the flag. ListChallengeToValidate keeps
                        // its previous items, and the flag is what marks them as stale.
                        HasChallengeToValidate = false;
                       
                    }
                }

                // Runs even when the first response was not OK; only an exception above skips it.
                ResponseMessageObject listResultTwo = await pChallengesServices.GetPToDoByIdChild(StaticList.PChildClickedId);

                if (listResultTwo.StatusCode == HttpStatusCode.OK)
                {
                    var list2 = listResultTwo.MyObject as System.Collections.Generic.List<Challenge>;

                    // Same broadcast as above, under the to-do message name.
                    MessagingCenter.Send(list2.Count.ToString(), nameof(PMsgType.PMainChallengeViewModel_ToDo), list2.Count > 0);

                    if (list2.Count > 0)
                    {
                        ListChallengeToDo = new ObservableCollection<Challenge>(list2);
                      
                        HasChallengeToDo = true;
                    }
                    else
                        HasChallengeToDo = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
        public async void ClosePopUp()
        {

            try
            {
                // Closes every open popup; any exception from this is swallowed.
                await Application.Current.MainPage.Navigation.PopAllPopupAsync(true);
            }
            catch (System.Exception e)
            {


            }
        }


        private async void PopUpValidateChallengeAsync(Challenge challenge)
        {
      
            Command btnBackCommand = new Command(async () =>
            {

                ClosePopUp();
            });

            // ConfirmChallengeasync is not awaited, so the popup closes while the validation
            // request is still running.
            Command btnValidateResult = new Command(async () =>
            {
                ConfirmChallengeasync(challenge.Id);

                ClosePopUp();

            });

            await ShowPopupValidateChallenge("En attente d’approbation !", "Votre jeune galleTecien a relevé le challenge", challenge.Name,
                challenge.Value,challenge.PhotoProofImageSource,
                challenge.Name, btnValidateResult, btnBackCommand);
        }

        private async void ConfirmChallengeasync(int id)
        {
            try
            {
                ResponseMessageObject listResult = await pChallengesServices.ValidateChallengeByParent(id);

                // Success needs both an OK status and a MyObject that converts to true.
                // Convert.ToBoolean turns null into false, and the string "false" also gives
                // false.
                if (listResult.StatusCode == HttpStatusCode.OK && Convert.ToBoolean(listResult.MyObject))
                {
                    App.ShowCustomToast("La mise à jour a été effectuée", Color.White, Color.FromHex("#00FF00"));
                    // Sends the message this view model subscribes to, which reloads both lists
                    // after validation.
                    MessagingCenter.Send("PChallenge", "PChallenge");
                }


            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        /// <summary>
        /// Uses IsBusyRefresh rather than IsBusy, so only the refresh indicator reacts to this
        /// reload.
        /// </summary>
        private async void GetListChallengeReresh(object obj)
        {
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }
        #endregion
    }
}
