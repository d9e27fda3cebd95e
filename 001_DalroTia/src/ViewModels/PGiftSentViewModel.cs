/*
 * Backs a page listing the gifts sent for the child whose id is in StaticList.PChildClickedId.
 * GetData calls the service's sent/received lookup for that child. It publishes the gift count
 * over MessagingCenter, then fills ListSentGift and HasGifSent. Deleting goes through two popups
 * before the service call. A successful delete sends the "PGiftSentPage" message, and the
 * constructor's subscription answers it by reloading through GetInfo. Selecting a gift that is not
 * yet taken stores it in StaticList.GiftToUpdate and opens the update page.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PGiftSentViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected gift service, shared by loading and deleting.
        /// </summary>
        private readonly IAddGiftServices addGiftServices;
        private bool hasGiftSent;
        private bool _IsBusyRefresh;
        private ObservableCollection<Gift> _ListSentGift;

        /// <summary>
        /// A new Command is built on every read, and its parameter is the Gift bound from the view.
        /// </summary>
        public ICommand DeleteGiftCommand
        {
            get
            {
                return new Command<Gift>(DeleteGiftAsync);
            }
        }
        /// <summary>
        /// Two popups are chained. The first popup runs c, which opens a confirmation popup titled
        /// with the gift's name. Only confirming there runs commandDelete, so the service is never
        /// called from the first popup.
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
        /// Deletes by id. On HTTP 200 it sends "PGiftSentPage" (sender "fromDeleteGift"), which
        /// this view model's own subscription turns into a reload, and then closes the popup. Any
        /// other status does nothing, and an exception shows the error toast.
        /// </summary>
        private async void DeleteAsync(int obj)
        {
            try
            {
                var data = await addGiftServices.DeleteGift(obj);
                if (data.StatusCode == HttpStatusCode.OK)
                {
                    MessagingCenter.Send<string>("fromDeleteGift", "PGiftSentPage");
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

        private Gift gifSelected;

        /// <summary>
        /// Selecting a gift the child has not taken yet opens it for editing.
        /// </summary>
        public Gift GifSelected
        {
            get => gifSelected;
            // StaticList.GiftToUpdate is written for every value, including null and taken gifts.
            // Navigation happens only for a non-null gift with Taken false. For example, a gift
            // with Taken true is stored but no page opens.
            set
            {
                gifSelected = value;
                OnPropertyChanged(nameof(GifSelected));
                StaticList.GiftToUpdate = value;
                if (value != null && value.Taken == false)
                    OpenUpdateGiftAsync();
            }
        }
        private async void OpenUpdateGiftAsync()
        {
            await NavigateToPageWithLoading(new PUpdateGiftPage());
        }

        public ICommand AddNewGift
        {
            get
            {
                return new Command(AddNewGiftasync);
            }
        }
        public ICommand GetGiftList
        {
            get
            {
                return new Command(GetInfo);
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
  

        /// <summary>
        /// Nothing is loaded here. The list fills only when the GetGiftList command runs or a
        /// "PGiftSentPage" message arrives. Any sender string triggers the reload, and Task.Run
        /// lets the message handler return at once.
        /// </summary>
        public PGiftSentViewModel(IAddGiftServices addGiftServices)
        {
            this.addGiftServices = addGiftServices;

            MessagingCenter.Subscribe<string>(this, "PGiftSentPage", (sender) =>
            {
                Task.Run(() =>
                {
                    GetInfo();
                });
            });
        }

        /// <summary>
        /// Turns IsBusyRefresh on around GetData, so the refresh indicator covers the whole load.
        /// </summary>
        public async void GetInfo()
        {
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }

        /// <summary>
        /// If the status is not 200, the list and flag stay as they were. Exceptions are reported
        /// through ExceptionsMsgs with this class's name.
        /// </summary>
        public async Task GetData()
        {
            try
            {
                var data = await addGiftServices.GetSentReceivedByIdChild(StaticList.PChildClickedId);
                if (data.StatusCode == HttpStatusCode.OK)
                {
                    List<Gift> listGift = data.MyObject as List<Gift>;

                    // Passes the count as the sender and whether this load has gifts.
                    MessagingCenter.Send<string, bool>(listGift.Count.ToString(),
                        "PMainGiftViewModel_Sent", listGift.Count > 0);

                    // When the load is empty, ListSentGift keeps its previous contents and only
                    // HasGifSent becomes false. The view must therefore rely on HasGifSent to hide
                    // stale items, for example after deleting the last gift.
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
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

        }
        /// <summary>
        /// Opens the add-gift page through the shared loading helper.
        /// </summary>
        private async void AddNewGiftasync()
        {
            await NavigateToPageWithLoading(new PAddGiftPage());
        }
    }
}
