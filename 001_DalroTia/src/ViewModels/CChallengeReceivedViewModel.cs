/*
 * Loads the child's received challenges and opens one when the child picks it. Loading does not
 * start at construction: it runs when a string message keyed by the CChallengeReceivedPage type
 * name is published through MessagingCenter, or when the GetListChallenge command runs. Both paths
 * go through GetInfo, which brackets GetData with IsBusyRefresh. SelectChallengeCommand takes the
 * tapped challenge as its parameter, skips it if it is already taken, stores it in
 * StaticList.ChallengeClickedToDoChild and navigates to CCollectChallengePage.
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
    public class CChallengeReceivedViewModel : Utils.BaseViewModel
    {
        bool hasChallengeReceived;
        private readonly IChildChallange childChallange;
        private ObservableCollection<Challenge> _ListChallengeReceived;

        private bool _IsBusyRefresh;

        #region Propriétés ICommand

        public ICommand GetListChallenge
        {
            get
            {
                // A new Command is built on every read; it awaits GetInfo, so IsBusyRefresh is
                // cleared only after the fetch completes.
                return new Command(async () => await GetInfo());
            }
        }

        public ICommand SelectChallengeCommand
        {
            get
            {
                // This is a generic Command<Challenge>, so the binding must pass a Challenge as
                // the command parameter.
                return new Command<Challenge>(SelectChallengeAsync);
            }
        }

        private async void SelectChallengeAsync(Challenge ChallengeSelected)
        {
            // Taken challenges are ignored. Any other challenge is written to the shared
            // StaticList field before the new page is constructed, so the field is already set
            // when that page is created.
            if (ChallengeSelected.Taken)
            {
                return;
            }

            StaticList.ChallengeClickedToDoChild = ChallengeSelected;
            await NavigateToPageWithLoading(new CCollectChallengePage());
        }
        #endregion


        public bool HasChallengeReceived { get { return hasChallengeReceived; } set { hasChallengeReceived = value; OnPropertyChanged("HasChallengeReceived"); } }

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

        public CChallengeReceivedViewModel(IChildChallange childChallange)
        {
            this.childChallange = childChallange;

            // The message key comes from nameof on the page type, so it follows any rename of that
            // class; the payload is ignored.
            MessagingCenter.Subscribe<string>(this, nameof(CChallengeReceivedPage), (sender) =>
            {
                _ = Task.Run(() => GetInfo());
            });
        }

        public async Task GetInfo()
        {
            IsBusyRefresh = true;
            // GetData handles its own exceptions, so IsBusyRefresh is reset after it even when the
            // request fails.
            await GetData();
            IsBusyRefresh = false;
        }

        #region Les divers liste des challenges
        public async Task GetData()
        {
            try
            {
                ResponseMessageObject response = await childChallange.GetCReceived(Settings._childIdKey);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    List<Challenge> ListChallengeReceivedResponse = response.MyObject as List<Challenge>;

                    // A non-OK result keeps the previous items and leaves HasChallengeReceived as
                    // it was; an empty one clears them.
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
            }
            catch (Exception ex)
            {

                // Failures are reported with this type's name and swallowed; the list and the flag
                // keep their prior values.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

  
        #endregion
    }
}
