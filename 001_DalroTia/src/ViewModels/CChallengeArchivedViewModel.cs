/*
 * Loads the child's archived challenges on demand and exposes them with a flag that tells whether
 * any exist. Nothing is fetched at construction: loading starts when a string message named
 * "CChallengeArchivedPage" is published through MessagingCenter, or when the GetListChallenge
 * command runs. Both paths go through GetInfo, which brackets GetData with IsBusyRefresh.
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
    public class CChallengeArchivedViewModel : Utils.BaseViewModel
    {
        bool hasChallengeArchive;
        private readonly IChildChallange childChallange;
        /// <summary>
        /// Null until the first successful fetch, so bindings see no list before that.
        /// </summary>
        private ObservableCollection<Challenge> _ListChallengeArchive;


        private bool _IsBusyRefresh;

        #region Propriétés ICommand

        public ICommand GetListChallenge
        {
            get
            {
                // Built fresh on each read; the command awaits GetInfo directly, while the message
                // path runs it on a thread-pool task.
                return new Command(async () => await GetInfo());
            }
        }
        #endregion


        public bool HasChallengeArchive { get { return hasChallengeArchive; } set { hasChallengeArchive = value; OnPropertyChanged("HasChallengeArchive"); } }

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

        public CChallengeArchivedViewModel(IChildChallange childChallange)
        {
            this.childChallange = childChallange;

            // The message key is the name CMainChallengeViewModel sends for the archive tab.
            MessagingCenter.Subscribe<string>(this, "CChallengeArchivedPage", (sender) =>
            {
                // The payload is ignored, and the load runs on a thread-pool task without being
                // awaited.
                _ = Task.Run(() => GetInfo());
            });
        }

        public async Task GetInfo()
        {
            // IsBusyRefresh is cleared only after GetData returns, and GetData catches its own
            // exceptions, so a failed request does not leave the flag set.
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }

        #region Les divers liste des challenges
        public async Task GetData()
        {
            try
            {
                ResponseMessageObject response = await childChallange.GetCArchived(Settings._childIdKey);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    List<Challenge> ListChallengeArchiveResponse = response.MyObject as List<Challenge>;

                    // A non-OK result keeps the previous items and leaves HasChallengeArchive as it was.
                    if (ListChallengeArchiveResponse.Count > 0)
                    {
                        // A non-empty result replaces the whole collection rather than adding to
                        // it, so bindings get a single change notification.
                        ListChallengeArchive = new ObservableCollection<Challenge>(ListChallengeArchiveResponse);
                        HasChallengeArchive = true;
                    }                   
                    else
                    {
                        ListChallengeArchive = new ObservableCollection<Challenge>();
                        HasChallengeArchive = false;
                    }

                }
            }
            catch (Exception ex)
            {

                // Errors, including a request that throws, are reported with this type's name and
                // not rethrown.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

  
        #endregion
    }
}
