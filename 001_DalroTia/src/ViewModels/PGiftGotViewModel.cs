/*
 * Loads and shows the gifts received by the child whose id is held in StaticList.PChildClickedId,
 * and lets the user confirm a gift. GetInfo wraps GetData between IsBusyRefresh updates. GetData
 * fills ListGotGift and HasGiftGot and reports the count to the main gift screen. The constructor
 * subscribes to the "PGiftGotPage" message, so a successful validation (or any other sender of
 * that message) triggers a reload. Validation runs only after the user confirms the popup.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PGiftGotViewModel : BaseViewModel
    {
        private readonly IAddGiftServices addGiftServices;
        /// <summary>
        /// Each read of these properties builds a new Command.
        /// </summary>
        public ICommand GetGiftList => new Command(GetInfo);
        public ICommand AddNewGift => new Command(AddNewGiftasync);

        bool hasGiftGot;

        public bool HasGiftGot
        {
            get { return hasGiftGot; }
            set
            {
                hasGiftGot = value;
                OnPropertyChanged(nameof(HasGiftGot));
            }
        }

        ObservableCollection<Gift> _ListGotGift;
        public ObservableCollection<Gift> ListGotGift
        {
            get { return _ListGotGift; }
            set
            {
                _ListGotGift = value;
                OnPropertyChanged(nameof(ListGotGift));
            }
        }

        bool _IsBusyRefresh;
        public bool IsBusyRefresh
        {
            get { return _IsBusyRefresh; }
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged(nameof(IsBusyRefresh));
            }
        }

        /// <summary>
        /// The int argument is passed unchanged through the confirmation popup to ValidateGift.
        /// </summary>
        public ICommand ValidateGiftCommand => new Command<int>(ValidateGiftClicked);


        private async void ValidateGiftClicked(int obj)
        {
            await ShowPopup("Êtes-vous sûr?", "«\u00A0Pour un cœur bien né, une promesse équivaut à un engagement.\u00A0»",
                   new Command(() =>
                   {
                       // ValidateGiftDoneAsync is async void, so the popup command starts it
                       // without waiting for it to finish.
                       ValidateGiftDoneAsync(obj);

                   }));
        }

        private async void ValidateGiftDoneAsync(int obj)
        {
            try
            {
                ResponseMessageObject R = await addGiftServices.ValidateGift(obj);

                // A non-OK status leaves the popup open and shows nothing; only exceptions show
                // the toast.
                if (R.StatusCode == HttpStatusCode.OK)
                {
                    // The constructor's subscription receives this message and reloads the list.
                    MessagingCenter.Send<string>("From ValidateGift", "PGiftGotPage");
                    ClosePopUp();
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }

        public PGiftGotViewModel(IAddGiftServices addGiftServices)
        {
            this.addGiftServices = addGiftServices;

            // The reload runs inside Task.Run, so GetInfo's property updates start off the thread
            // that sent the message.
            MessagingCenter.Subscribe<string>(this, "PGiftGotPage", (sender) =>
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    GetInfo();
                });
            });
        }

        /// <summary>
        /// GetData catches exceptions from its own body, so IsBusyRefresh is normally cleared after
        /// a failed load too.
        /// </summary>
        public async void GetInfo()
        {
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }

        public async Task GetData()
        {
            try
            {
                ResponseMessageObject R = await addGiftServices.GetGotWonByIdChild(StaticList.PChildClickedId);

                if (R.StatusCode == HttpStatusCode.OK)
                {
                    // If MyObject is not a List<Gift>, ListG is null, and the Count access below
                    // throws into the catch.
                    List<Gift> ListG = R.MyObject as List<Gift>;
                    // The count is reported to the main gift screen before the empty check, so a
                    // zero count is sent too; the bool passed tells whether this load has gifts.
                    MessagingCenter.Send<string, bool>(ListG.Count.ToString(),
                        "PMainGiftViewModel_Got", ListG.Count > 0);

                    // On an empty result, ListGotGift keeps its old items. For example, a load of
                    // 3 gifts followed by a load of 0 leaves 3 items with HasGiftGot false.
                    if (ListG.Count > 0)
                    {
                        ListGotGift = new ObservableCollection<Gift>(ListG);
                        HasGiftGot = true;

                        // The seen flag is sent only when at least one gift is taken but unseen.
                        // Its response is not checked, and the local items stay unchanged.
                        if (ListG.Where(x => x.Taken && !x.IsSeen).Count() > 0)
                            await addGiftServices.SetGiftSeenByIdChild(StaticList.PChildClickedId);
                    }
                    else
                    {
                        HasGiftGot = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        private async void AddNewGiftasync()
        {
            // Each call pushes a new PAddGiftPage instance.
            await NavigateToPageWithLoading(new PAddGiftPage());
        }
    }
}
