/*
 * Manages the gifts a parent has sent to the child. It loads them from the gift service and lets
 * the child set an amount with a stepper in steps of 5. The child can then either save that amount
 * toward a gift or take the gift outright. Both money actions guard on IsBusy, deduct from
 * StaticList.ChildBalance and update the child's credit through the SQLite service. They then send
 * a "CGiftReceivedPage" message, which this class itself subscribes to and so reloads the list,
 * and a "CHomePage" message, before showing a popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Services;
using DalroTia.Utils;
using Xamarin.Forms;
using System.Linq;
using System.Net;
using System.Windows.Input;

namespace DalroTia.ViewModels
{
    public class CGiftReceivedViewModel : BaseViewModel
    {
        #region attributes
        private readonly IChildGift childGift;
        private readonly ISQLiteServices sQLiteServices;
        /// <summary>
        /// Starts empty, so the bound list exists before the first load.
        /// </summary>
        private ObservableCollection<GiftChild> _ListGiftReceived = new ObservableCollection<GiftChild>();
        /// <summary>
        /// True only after a load that returned at least one gift. An empty reply sets it false but
        /// keeps the old list.
        /// </summary>
        private bool hasGiftReceived;
        private bool _IsBusyRefresh;
        #endregion

        #region Commands

        #region Buy gift when check the negociate add and button
        /// <summary>
        /// buy a gift send from parent, when he has balance enough
        /// </summary>
        public ICommand BuyGift => new Command<int>((q) => { BuyGiftasync(q); });
        #endregion

        #region Confirm add Galletecs to wallet
        /// <summary>
        /// confirm the galletecs select and get to the wallet
        /// </summary>
        public ICommand NegociateGift => new Command<GiftChild>((obj) =>{
            ConfirmAddWallet(obj);
        });
        #endregion

        #region Sub value of galletecss choose
        /// <summary>
        /// sub value with negociate stapper
        /// </summary>
        public ICommand SubNegoValue => new Command<GiftChild>(SubNegoValueasync);
        #endregion

        #region add value of galletecss choose
        /// <summary>
        /// add value with negociate stapper
        /// </summary>
        public ICommand AddNegoValue => new Command<GiftChild>(AddNegoValueasync);
        #endregion

        #region Get list of gift sent to child
        public ICommand GetListGift=>new Command(async()=> { await GetInfo(); });
        #endregion

        #endregion

        #region Properties

        public ObservableCollection<GiftChild> ListGiftReceived
        {
            get => _ListGiftReceived;
            set
            {
                _ListGiftReceived = value;
                OnPropertyChanged(nameof(ListGiftReceived));
            }
        }

        public bool HasGiftReceived
        {
            get => hasGiftReceived;
            set
            {
                hasGiftReceived = value;
                OnPropertyChanged(nameof(HasGiftReceived));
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

        #region Constrcutor
        public CGiftReceivedViewModel(IChildGift childGift, ISQLiteServices sQLiteServices)
        {
            this.childGift = childGift;
            this.sQLiteServices = sQLiteServices;
            //Register to have event message to refresh the received gifts
            MessagingCenter.Subscribe<string>(this, "CGiftReceivedPage", (sender) =>
            {
                Task.Run(() => GetInfo());
            });

        }
        #endregion

        #region Methods
        public async Task GetInfo()
        {
            // GetData catches its exceptions internally, so IsBusyRefresh returns to false after
            // every load.
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }
        public async Task GetData()
        {
            try
            {

                ResponseMessageObject responseMessage = await childGift.GetSentReceivedByIdChild(Settings._childIdKey);
                if (responseMessage.StatusCode == HttpStatusCode.OK)
                {
                    List<GiftChild> listGift = responseMessage.MyObject as List<GiftChild>;
                    if (listGift.Count > 0)
                    {
                        ListGiftReceived = new ObservableCollection<GiftChild>(listGift); HasGiftReceived = true;
                    }
                    else
                    {
                        HasGiftReceived = false;
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        private void SubNegoValueasync(GiftChild obj)
        {
            // Lowers the value by 5 only when the result stays at or above zero: 10 becomes 5, but
            // 3 stays 3.
            if (obj.NegociateValue >= 5)
            {
                obj.NegociateValue -= 5;
            }
        }

        private void AddNegoValueasync(GiftChild obj)
        {
            // Raises the value by 5 only if the new amount fits both the child's balance and what
            // remains of the gift. With balance 12, RestGiftSolde 20 and value 10, the new amount
            // 15 exceeds 12, so the value stays 10.
            if ((obj.NegociateValue + 5) <= StaticList.ChildBalance && (obj.NegociateValue + 5) <= obj.RestGiftSolde)
            {
                obj.NegociateValue += 5;

            }
        }

        public async void BuyGiftasync(int obj)
        {
            // Ignores taps while another purchase or saving is running.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                GiftChild Gift = ListGiftReceived.FirstOrDefault(x => x.Id == obj);
                if (Gift != null)
                {
                    // The child must hold at least the gift's remaining amount; an equal balance
                    // is enough.
                    if (StaticList.ChildBalance < Gift.RestGiftSolde)
                    {
                        App.ShowCustomToast("You dont have enough sold", Color.White, Color.Red);
                        // IsBusy is cleared here because this return skips the reset at the end of
                        // the method.
                        IsBusy = false;
                        return;                      
                    }

                    ResponseMessageObject responseMessage = await childGift.GetTakeGift(obj);
                    if (responseMessage.StatusCode == HttpStatusCode.OK)
                    {
                        // The local balance and the stored credit are reduced only after the
                        // server returns OK; any other status changes nothing.
                        StaticList.ChildBalance = StaticList.ChildBalance - Gift.RestGiftSolde;
                        await sQLiteServices.UpdateChildCredit(Settings._childIdKey, Gift.RestGiftSolde, false, false);
                        // This message reaches this class's own subscription, which reloads the
                        // received gifts; the second message goes to the home page.
                        MessagingCenter.Send("CGiftPage", "CGiftReceivedPage");
                        MessagingCenter.Send("FromGift", "CHomePage");
                        await ShowPopup("Félicitations ! Cadeau bien mérité", "L’aussiduité et le travail finissent toujours par payer :-)", new Command(ClosePopUp));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            IsBusy = false;
        }
        private async void ConfirmAddWallet(GiftChild parameter)
        {
            // A value of zero means nothing was chosen on the stepper, so no call is made.
            if (parameter.NegociateValue == 0)
                return;
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                ResponseMessageObject responseMessage = await childGift.NegociateValueGift(parameter.NegociateValue, parameter.Id);
                // Success needs both an OK status and a payload that converts to true.
                if (responseMessage.StatusCode == HttpStatusCode.OK && Convert.ToBoolean(responseMessage.MyObject))
                {
                    StaticList.ChildBalance -= parameter.NegociateValue;
                    await sQLiteServices.UpdateChildCredit(Settings._childIdKey, parameter.NegociateValue, false, false);
                    MessagingCenter.Send("CGiftPage", "CGiftReceivedPage");
                    MessagingCenter.Send("FromGift", "CHomePage");
                    await ShowPopup(parameter.NegociateValue.ToString()+" galletecs épargnés", "Bravo! Tes efforts vont payer ", new Command(ClosePopUp));
                    // Reset after the popup is awaited, so the stepper for this gift returns to 0.
                    parameter.NegociateValue = 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            IsBusy = false;
        }
        #endregion
    }
}
