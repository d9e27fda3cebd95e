using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Gifts the child has won (tab 1 of the gift screen). Loads on the "CGiftWonPage" message or
    /// through GetListGift.
    /// </summary>
    public class CGiftWonViewModel : BaseViewModel
    {
        #region attributes
        private readonly IChildGift childGift;
        private ObservableCollection<GiftChild> _ListGiftWon = new ObservableCollection<GiftChild>();
        private bool hasGiftWon;
        private bool _IsBusyRefresh;
        #endregion

        #region Commands
        public ICommand GetListGift => new Command(async () => { await GetInfo(); });
        #endregion

        #region Properties
        public ObservableCollection<GiftChild> ListGiftWon
        {
            get => _ListGiftWon;
            set
            {
                _ListGiftWon = value;
                OnPropertyChanged(nameof(ListGiftWon));
            }
        }

        public bool HasGiftWon
        {
            get => hasGiftWon;
            set
            {
                hasGiftWon = value;
                OnPropertyChanged(nameof(HasGiftWon));
            }
        }

        public bool IsBusyRefresh
        {
            get => _IsBusyRefresh;
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged(nameof(IsBusyRefresh));
            }
        }
        #endregion

        #region Constructor
        public CGiftWonViewModel(IChildGift childGift)
        {
            this.childGift = childGift;
            // GetInfo runs through Task.Run, so the property changes it raises come from a pool
            // thread. Nothing awaits that task, so only the catch inside GetInfo sees its errors.
            MessagingCenter.Subscribe<string>(this, "CGiftWonPage", (sender) =>
            {
                Task.Run(() => GetInfo());
            });
        }
        #endregion

        #region Methods
        public async Task GetInfo()
        {
            IsBusyRefresh = true;
            try
            {
                ResponseMessageObject responseMessage = await childGift.GetGotWonByIdChild(Settings._childIdKey);
                // Any other status leaves the previous list and HasGiftWon as they were.
                if (responseMessage.StatusCode == HttpStatusCode.OK)
                {
                    List<GiftChild> listGift = responseMessage.MyObject as List<GiftChild>;
                    // A payload of another type leaves listGift null. The collection constructor
                    // then throws, and the catch below shows the message.
                    ListGiftWon = new ObservableCollection<GiftChild>(listGift);
                    HasGiftWon = listGift.Count > 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            // This sits outside the try, so the refresh indicator stops after both success and
            // failure.
            IsBusyRefresh = false;
        }
        #endregion
    }
}
