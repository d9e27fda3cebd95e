/*
 * Holds both the received and the archived challenges for the child and lets the child open a
 * received one. Loading runs on a thread-pool task at construction, and again each time a string
 * message named "CChallange" is published through MessagingCenter. GetInfo wraps GetData with
 * IsBusy for that load, while the GetListChallenge command wraps the same GetData with
 * IsBusyRefresh. GetData fetches received items and then archived items in sequence. Assigning
 * ChallengeSelected triggers navigation directly from the setter.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DalroTia.RestClients;

namespace DalroTia.ViewModels
{
    public class CChallangeViewModel : Utils.BaseViewModel
    {
        bool hasChallengeReceived;
        bool hasChallengeArchive;

        public readonly IChildChallange _IChildChallange;

        private ObservableCollection<Challenge> _ListChallengeReceived;

        private ObservableCollection<Challenge> _ListChallengeArchive;

        private Challenge _ChallengeSelected;

        /// <summary>
        /// Set only around GetInfo; IsBusyRefresh is set only around the GetListChallenge command.
        /// </summary>
        private bool _IsBusy;


        private bool _IsBusyRefresh;


        #region Propriétés ICommand

        public ICommand GetListChallenge
        {
            get
            {
                return new Command(GetListChallengeReresh);
            }
        }
        #endregion

        public bool HasChallengeReceived { get { return hasChallengeReceived; } set { hasChallengeReceived = value; OnPropertyChanged("HasChallengeReceived"); } }
        public bool HasChallengeArchive { get { return hasChallengeArchive; } set { hasChallengeArchive = value; OnPropertyChanged("HasChallengeArchive"); } }

        public ObservableCollection<Challenge> ListChallengeReceived
        {
            get
            {
                return _ListChallengeReceived;
            }
            set
            {
                _ListChallengeReceived = value;
                OnPropertyChanged("ListChallengeReceived");
            }
        }


        public ObservableCollection<Challenge> ListChallengeArchive
        {
            get
            {
                return _ListChallengeArchive;
            }
            set
            {
                _ListChallengeArchive = value;
                OnPropertyChanged("ListChallengeArchive");
            }
        }


        public Challenge ChallengeSelected
        {
            get { return _ChallengeSelected; }
            set
            {
                _ChallengeSelected = value;
                // Setting a challenge starts ChalangeSelectedasync without waiting for it, so the
                // setter returns before navigation completes.
                ChalangeSelectedasync();
            }
        }

   
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsBusyRefresh
        {
            get
            {
                return _IsBusyRefresh;
            }
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged("IsBusyRefresh");
            }
        }

        public CChallangeViewModel(IChildChallange childChallange)
        {
            _IChildChallange = childChallange;
            // The initial load is not awaited, so both lists stay null until GetData assigns them.
            _ = Task.Run(() => GetInfo());

            // The message payload is ignored, and any publish of this key reloads both lists.
            MessagingCenter.Subscribe<string>(this, "CChallange", (sender) =>
            {
                _ = Task.Run(() => GetInfo());
            });
           
        }

        public async Task GetInfo()
        {
            IsBusy = true;

            await GetData();

            IsBusy = false;

        }

        public async Task GetData()
        {
            try
            {
                // Received items are fetched first, and archived items only after that call
                // returns; an exception in the first call skips the second.
                ResponseMessageObject responseCReceived = await _IChildChallange.GetCReceived(Settings._childIdKey);

                if (responseCReceived.StatusCode == HttpStatusCode.OK)
                {
                    List<Challenge> ListChallengeReceivedResponse = responseCReceived.MyObject as List<Challenge>;
                    // An empty result clears the collection and the flag.
                    if (ListChallengeReceivedResponse.Count > 0)
                    {
                        ListChallengeReceived = new ObservableCollection<Challenge>(ListChallengeReceivedResponse);
                        HasChallengeReceived = true;
                    }
                    else
                    {
                        ListChallengeReceived = new ObservableCollection<Challenge>();
                        HasChallengeReceived = false;
                    }
                }

                ResponseMessageObject responseCArchived = await _IChildChallange.GetCArchived(Settings._childIdKey);
                // An archived result with no items leaves ListChallengeArchive and
                // HasChallengeArchive as they were, unlike the received branch above.
                if (responseCArchived.StatusCode == HttpStatusCode.OK)
                {
                    List<Challenge> ListChallengeArchiveResponse = responseCArchived.MyObject as List<Challenge>;
                    if (ListChallengeArchiveResponse.Count > 0)
                    {
                        ListChallengeArchive = new ObservableCollection<Challenge>(ListChallengeArchiveResponse);
                        HasChallengeArchive = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so GetInfo and the refresh command still
                // reset their busy flags.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }


        public async void ChalangeSelectedasync()
        {
            // Selecting a Taken challenge does nothing; any other challenge is stored in the
            // shared StaticList before the page is pushed.
            if (ChallengeSelected.Taken)
            {
                return;
            }

            StaticList.ChallengeClickedToDoChild = ChallengeSelected;
            await NavigateToPageWithLoading(new CCollectChallengePage());
        }

        private async void GetListChallengeReresh(object obj)
        {
            // Uses IsBusyRefresh rather than IsBusy, so the refresh indicator and the first-load
            // indicator are tracked independently.
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }
    }
}
