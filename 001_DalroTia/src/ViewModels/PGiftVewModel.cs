/*
 * Backs a page that shows two lists for the child in StaticList.PChildClickedId: gifts sent and
 * gifts got. The constructor starts a load on a background task and subscribes to "PGiftPage", so
 * deletes and validations that send that message cause a reload. GetData runs two service calls in
 * sequence. Each publishes its count on its own MessagingCenter key and sets a list and a
 * has-items flag. If any got gift is taken but not seen, GetData also calls the service to mark
 * the child's gifts seen. Deleting and validating each need a popup confirmation before the
 * service call.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;


namespace DalroTia.ViewModels
{
    public class PGiftVewModel : BaseViewModel
    {
        /// <summary>
        /// Public, read-only service instance used for loading, deleting, validating and marking
        /// gifts seen.
        /// </summary>
        public readonly IAddGiftServices _IAddGiftServices;
        private bool hasGiftSent;
        private bool hasGiftGot;
        private ObservableCollection<Gift> _ListSentGift;
        private ObservableCollection<Gift> _ListGotGift;
        private bool _IsBusy;
        private bool _IsBusyRefresh;
        private Gift _GifSelected;

        public ICommand DeleteGiftCommand
        {
            get
            {
                return new Command<Gift>(DeleteGiftAsync);
            }
        }
        /// <summary>
        /// Same two-step flow as the sent-gift page. The outer popup opens a confirmation popup
        /// showing the gift name, and only that confirmation runs DeleteAsync.
        /// </summary>
        private async void DeleteGiftAsync(Gift obj)
        {
            Command commandDelete = new Command(() =>
            {
                DeleteAsync(obj.Id);
            });

            Command c = new Command(async () =>
            {
                await ShowConfirmDeletePopup("Suppression Cadeau", obj.Name, commandDelete);
            });

            await ShowDeletePopup(c);
        }
        /// <summary>
        /// On HTTP 200 it sends "PGiftPage" to reload both lists through this view model's
        /// subscription, then closes the popup. Other statuses leave everything as is, and an
        /// exception shows the error toast.
        /// </summary>
        private async void DeleteAsync(int obj)
        {
            try
            {
                var data = await _IAddGiftServices.DeleteGift(obj);
                if (data.StatusCode == HttpStatusCode.OK)
                {
                    MessagingCenter.Send<string>("fromDeleteGift", "PGiftPage");
                    ClosePopUp();
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }
        public ICommand AddNewGift
        {
            get
            {
                return new Command(AddNewGiftasync);
            }
        }
        /// <summary>
        /// The object parameter is ignored. This path sets IsBusyRefresh rather than IsBusy, so the
        /// refresh indicator stays separate from the load indicator.
        /// </summary>
        public ICommand GetGiftList
        {
            get
            {
                return new Command<object>(GetGiftListRefresh);
            }
        }
        /// <summary>
        /// The int parameter is the gift id bound from the view and is passed on unchanged to
        /// ValidateGift.
        /// </summary>
        public ICommand ValidateGiftCommand
        {
            get
            {
                return new Command<int>(ValidateGiftClicked);
            }
        }

        /// <summary>
        /// Only shows a confirmation popup with a quote. The service call runs solely from the
        /// popup's command.
        /// </summary>
        private async void ValidateGiftClicked(int obj)
        {
            await ShowPopup(
                "Êtes-vous sûr?",
                "«\u00A0Pour un cœur bien né, une promesse équivaut à un engagement.\u00A0»",
                new Command(() =>
                {
                    ValidateGiftDoneAsync(obj);
                }));
        }
        /// <summary>
        /// A 200 response reloads both lists via "PGiftPage" and closes the popup. Any other status
        /// is ignored.
        /// </summary>
        private async void ValidateGiftDoneAsync(int obj)
        {
            try
            {
                var data = await _IAddGiftServices.ValidateGift(obj);
                if (data.StatusCode == HttpStatusCode.OK)
                {
                    MessagingCenter.Send<string>("From ValidateGift", "PGiftPage");
                    ClosePopUp();
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }
        public bool HasGifSent
        {
            set
            {
                hasGiftSent = value;
                OnPropertyChanged(nameof(HasGifSent));
            }
            get
            {
                return hasGiftSent;
            }
        }
        public bool HasGiftGot
        {
            set
            {
                hasGiftGot = value;
                OnPropertyChanged(nameof(HasGiftGot));
            }
            get
            {
                return hasGiftGot;
            }
        }
        public ObservableCollection<Gift> ListSentGift
        {
            get
            {
                return _ListSentGift;
            }
            set
            {
                _ListSentGift = value;
                OnPropertyChanged(nameof(ListSentGift));
            }
        }
        public ObservableCollection<Gift> ListGotGift
        {
            get
            {
                return _ListGotGift;
            }
            set
            {
                _ListGotGift = value;
                OnPropertyChanged(nameof(ListGotGift));
            }
        }
        /// <summary>
        /// Set by GetInfo, which runs at construction and on each "PGiftPage" message.
        /// IsBusyRefresh covers only the refresh command.
        /// </summary>
        public bool IsBusy
        {
            set
            {
                _IsBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
            get
            {
                return _IsBusy;
            }
        }
        public bool IsBusyRefresh
        {
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged(nameof(IsBusyRefresh));
            }
            get
            {
                return _IsBusyRefresh;
            }
        }
        /// <summary>
        /// Raises no change notification and triggers no navigation. GiftClickedasync reads it.
        /// </summary>
        public Gift GifSelected
        {
            set
            {
                _GifSelected = value;
            }
            get
            {
                return _GifSelected;
            }
        }

        /// <summary>
        /// The load starts on the thread pool before the subscription is registered. Any
        /// "PGiftPage" message, whatever its sender, starts another full GetInfo.
        /// </summary>
        public PGiftVewModel(IAddGiftServices addGiftServices)
        {
            _IAddGiftServices = addGiftServices;

            Task.Run(() =>
            {
                GetInfo();
            });

            MessagingCenter.Subscribe<string>(this, "PGiftPage", (sender) =>
            {
                Task.Run(() =>
                {
                    GetInfo();
                });
            });
        }

        public async void GetInfo()
        {
            IsBusy = true;
            await GetData();
            IsBusy = false;
        }

        /// <summary>
        /// Both calls sit inside one try, so an exception in the sent lookup skips the got lookup
        /// entirely. A non-200 sent response, by contrast, still goes on to the got lookup.
        /// </summary>
        public async Task GetData()
        {
            try
            {
                var data = await _IAddGiftServices.GetSentReceivedByIdChild(StaticList.PChildClickedId);
                if (data.StatusCode == HttpStatusCode.OK)
                {
                    List<Gift> listGift = data.MyObject as List<Gift>;

                    // Passes the count as the sender and whether this load has gifts.
                    MessagingCenter.Send<string, bool>(listGift.Count.ToString(),
                        "PMainGiftViewModel_Sent", listGift.Count > 0);

                    if (listGift.Count > 0)
                    {
                        ListSentGift = new ObservableCollection<Gift>(listGift);
                        HasGifSent = true;
                    }
                    else
                    {
                        HasGifSent = false;
                    }
                }

                // The got list is fetched after the sent list, with the same child id.
                var dataWon = await _IAddGiftServices.GetGotWonByIdChild(StaticList.PChildClickedId);
                if (dataWon.StatusCode == HttpStatusCode.OK)
                {
                    List<Gift> listGift = dataWon.MyObject as List<Gift>;

                    MessagingCenter.Send<string, bool>(listGift.Count.ToString(),
                        "PMainGiftViewModel_Got", listGift.Count > 0);

                    if (listGift.Count > 0)
                    {
                        ListGotGift = new ObservableCollection<Gift>(listGift);
                        HasGiftGot = true;

                        // Counts got gifts that are taken but not seen. For example, three gifts
                        // of which one has Taken true and IsSeen false give giftNotSeen = 1, which
                        // leads to a single SetGiftSeenByIdChild call for the child, not one call
                        // per gift. Its result is not checked, and ListGotGift keeps the values
                        // loaded before the call.
                        int giftNotSeen = listGift.Where(x => x.Taken && x.IsSeen == false).Count();
                        if (giftNotSeen > 0)
                        {
                            await _IAddGiftServices.SetGiftSeenByIdChild(StaticList.PChildClickedId);
                        }
                    }
                    else
                    {
                        // As with the sent list, an empty load leaves ListGotGift unchanged and
                        // only clears the flag.
                        HasGiftGot = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

        }
        private async void AddNewGiftasync()
        {
            await NavigateToPageWithLoading(new PAddGiftPage());
        }
        /// <summary>
        /// Pull-to-refresh path: reruns GetData with IsBusyRefresh set.
        /// </summary>
        private async void GetGiftListRefresh(object obj)
        {
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }

        /// <summary>
        /// Copies GifSelected into StaticList.GiftToUpdate even when it is null or taken. The
        /// update page opens only for a non-null gift whose Taken is false.
        /// </summary>
        private async void GiftClickedasync()
        {
            StaticList.GiftToUpdate = GifSelected;
            {
                if(StaticList.GiftToUpdate != null && StaticList.GiftToUpdate.Taken == false)
                {
                    await NavigateToPageWithLoading(new PUpdateGiftPage());
                }
            }
        }
    }
}
