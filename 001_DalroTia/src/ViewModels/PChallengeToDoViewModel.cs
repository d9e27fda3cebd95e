using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Shows the to-do challenges of the child whose id is in StaticList.PChildClickedId, reloads
    /// them on request, confirms and runs deletions, and opens the add and edit pages.
    /// </summary>
    public class PChallengeToDoViewModel : BaseViewModel
    {
        //services
        readonly IPChallengesServices challengesServices;

        bool hasChallengeToDo;
        ObservableCollection<Challenge> listChallengeToDo;
        bool _IsBusyRefresh;

        //commands
        public ICommand DeleteChallengeCommand => new Command<Challenge>(DeleteChallengeAsync);
        async void DeleteChallengeAsync(Challenge obj)
        {

            // The delete runs only at the end of a chain of two popups: the first popup runs c, c
            // opens the confirmation popup, and only that popup's command calls DeleteAsync.
            var commandDelete = new Command(
                          () =>
                          {
                              // DeleteAsync is async void, so it is not awaited and any exception
                              // it raises stays inside its own handler.
                              DeleteAsync(obj.Id);
                          });
            var c = new Command(
                async () =>
                {
                    await ShowConfirmDeletePopup("Suppression Challenge", obj.Name, commandDelete);
                });
            await ShowDeletePopup(c);
        }

        async void DeleteAsync(int obj)
        {
            try
            {
                ResponseMessageObject rsp = await challengesServices.RemoveChallange(obj);
                // Any status other than OK leaves the popup open and shows nothing.
                if (rsp.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The key is the same page name the constructor subscribes to, so a successful
                    // delete makes this view model reload its list.
                    MessagingCenter.Send<string>("fromDeleteChallenge", typeof(PChallengeToDoPage).Name);
                    ClosePopUp();
                }
            }
            catch (Exception)
            {
                // A failure in the call or the status check shows the same retry toast, whatever
                // its cause.
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }

        Challenge challengeClicked;

        /// <summary>
        /// Selecting a challenge opens it for editing, as a selected gift opens the gift editor.
        /// </summary>
        public Challenge ChallengeClicked
        {
            get => challengeClicked;
            set
            {
                challengeClicked = value;
                OnPropertyChanged(nameof(ChallengeClicked));
                // The shared StaticList copy is overwritten on every set, null included, but only
                // a non-null value starts navigation.
                StaticList.ChallengeClickedUpdate = value;
                if (value != null)
                    OpenEditChallengeAsync();
            }
        }
        async void OpenEditChallengeAsync()
        {
            await NavigateToPageWithLoading(new PEditChallengePage());
        }

        /// <summary>
        /// Each read of AddChallenge, DeleteChallengeCommand or GetListChallenge builds a new
        /// Command instance.
        /// </summary>
        public ICommand AddChallenge => new Command(AddChallengeasync);
        async void AddChallengeasync()
        {
            await NavigateToPageWithLoading(new PAddChallange());
        }
        public ICommand GetListChallenge => new Command(GetInfo);

        public bool HasChallengeToDo
        {
            get => hasChallengeToDo;
            set
            {
                hasChallengeToDo = value;
                OnPropertyChanged(nameof(HasChallengeToDo));
            }
        }
        public ObservableCollection<Challenge> ListChallengeToDo
        {
            get => listChallengeToDo;
            set
            {
                listChallengeToDo = value;
                OnPropertyChanged(nameof(ListChallengeToDo));
            }
        }
        public bool IsBusyRefresh
        {
            get { return _IsBusyRefresh; }
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged(nameof(IsBusyRefresh));
            }
        }

        public PChallengeToDoViewModel(IPChallengesServices challengesServices)
        {
            this.challengesServices = challengesServices;

            // Any string message sent with this page-name key reloads the list; GetInfo is started
            // on a thread-pool task rather than on the sender's thread.
            MessagingCenter.Subscribe<string>(this, typeof(PChallengeToDoPage).Name, (sender) =>
            {
                Task.Run(() =>
                {
                    GetInfo();
                });
            });
        }

        public async void GetInfo()
        {
            // GetData catches its own exceptions, so IsBusyRefresh is set back to false after a
            // failed load too.
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }

        public async Task GetData()
        {
            try
            {
                ResponseMessageObject response = await challengesServices.GetPToDoByIdChild(StaticList.PChildClickedId);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // If MyObject is not a List<Challenge>, listRes is null, the Count below
                    // throws, and the catch shows the message.
                    List<Challenge> listRes = response.MyObject as List<Challenge>;
                    // The count goes out as the message sender, with whether this response has
                    // challenges.
                    MessagingCenter.Send<string, bool>(listRes.Count.ToString(), "PMainChallengeViewModel_ToDo", listRes.Count > 0);
                    if (listRes.Count > 0)
                    {
                        ListChallengeToDo = new ObservableCollection<Challenge>(listRes);
                        HasChallengeToDo = true;
                    }

                    else
                    {
                        // The old collection is kept when the list is empty. For example, after 3
                        // challenges and then 0, ListChallengeToDo still holds the 3 and only
                        // HasChallengeToDo turns false.
                        HasChallengeToDo = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // A non-OK response reaches neither branch, so it changes neither property and
                // shows nothing; only exceptions are shown here, with this class's name.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);

            }
        }
    }
}
