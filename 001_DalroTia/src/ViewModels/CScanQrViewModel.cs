using DalroTia.Interfaces;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Links this device to a child with the activation code, typed or scanned, then copies the
    /// child's data to the device and makes the child home (or the permission setup) the root.
    /// </summary>
    public class CScanQrViewModel : BaseViewModel
    {
        #region Services
        private readonly ICScanQrServices cScanQrServices;
        private readonly Services.IWatchDogServices watchDogServices;
        #endregion

        #region Constructor
        public CScanQrViewModel(ICScanQrServices cScanQrServices, Services.IWatchDogServices watchDogServices)
        {
            this.cScanQrServices = cScanQrServices;
            this.watchDogServices = watchDogServices;
        }
        #endregion

        #region Properties
        string qrCodeEntry;
        public string QrCodeEntry
        {
            get => qrCodeEntry;
            set
            {
                qrCodeEntry = value;
                OnPropertyChanged(nameof(QrCodeEntry));
            }
        }
        #endregion

        #region Commands
        public ICommand CheckQrCode => new Command(async () => await ActivateChildAsync(QrCodeEntry));
        public ICommand ScanQrCode => new Command(ScanQrCodeAsync);
        #endregion

        #region Methods
        /// <summary>
        /// ScanPopupPage sends the scanned text as the sender of "CScanQR" once it has closed.
        /// Only the view model that opened the scanner listens, and for one scan.
        /// </summary>
        private async void ScanQrCodeAsync()
        {
            MessagingCenter.Unsubscribe<string>(this, "CScanQR");
            MessagingCenter.Subscribe<string>(this, "CScanQR", async sender =>
            {
                MessagingCenter.Unsubscribe<string>(this, "CScanQR");
                QrCodeEntry = sender;
                await ActivateChildAsync(sender);
            });
            await NavigateToPopupPage(new Views.PopUpAnimation.ScanPopupPage());
        }

        private async Task ActivateChildAsync(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                App.ShowCustomToast("Merci d'entrer le code d'activation", Color.White, Color.Red);
                return;
            }
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                ResponseMessageObject response = await cScanQrServices.ScanQrCodeChild(code.Trim());
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    int idChild = Convert.ToInt32(response.MyObject);
                    Settings._childIdKey = idChild;
                    try
                    {
                        // Local copy of the profile, averages, time slots and quiz sessions; the
                        // child home reads them from SQLite.
                        await watchDogServices.UpdateLocalChildData(idChild);
                        await watchDogServices.UpdateLocalChildAverages(idChild);
                        await watchDogServices.UpdateLocalChildDayConfig(idChild);
                        await watchDogServices.UpdateLocalChildQuestion(idChild);
                    }
                    catch (Exception ex)
                    {
                        ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
                    }

                    if (DependencyService.Get<IBlockApplications>().CheckAllPermessions())
                    {
                        await App.NavigateToRootWithLoading(new CHomeMainPage(), false);
                    }
                    else
                    {
                        await App.NavigateToRootWithLoading(new PermissionStartPage(), false);
                    }
                }
                else
                {
                    App.ShowCustomToast("Code d'activation invalide", Color.White, Color.Red);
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
