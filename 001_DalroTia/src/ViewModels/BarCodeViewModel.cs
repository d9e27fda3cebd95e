/*
 * Drives the screen that shows the child's activation code and greets the current parent by first
 * name. ValueBarCode is copied from StaticList.QrCodeChild once in the constructor, while
 * StringActivationCode reads it live on every access, so a later change to the shared value
 * reaches the clipboard copy but not ValueBarCode until it is set again. Commands open the help
 * page, make the home page the new navigation root, show an instruction popup chosen by device
 * role, and copy the code.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using DalroTia.Utils;
using DalroTia.Views;
using DalroTia.Interfaces;
using DalroTia.Views.BottomPopup;

namespace DalroTia.ViewModels
{
   public class BarCodeViewModel: Utils.BaseViewModel
    {        
      
        public string _ValueBarCode;
        bool isVisibleCopyQRCode;
        public bool IsVisibleCopyQRCode { get { return isVisibleCopyQRCode; } set { isVisibleCopyQRCode = value; OnPropertyChanged("IsVisibleCopyQRCode"); } }
        public readonly IAddChildServices _IAddChildServices;
        public ICommand GoHelp { get { return new Command(HelpGo); } }
        public ICommand HomePage { get
            {
                return new Command(Nextpage);
            } }

        public string StringActivationCode { get { return StaticList.QrCodeChild; } }

        public string ValueBarCode {
            get { return _ValueBarCode; }
            set { _ValueBarCode = value; OnPropertyChanged("ValueBarCode"); } }
        public async void HelpGo()
        {

            await NavigateToPageWithLoading(new PHelpSynchroPage());

        }
        public BarCodeViewModel(IAddChildServices addChildServices)
        {
            _IAddChildServices = addChildServices;
            ValueBarCode = StaticList.QrCodeChild;
            // StaticList.CurrentParent must be set before construction, since its FirstName is
            // read here.
            HeaderTitle = "Bonjour, " + StaticList.CurrentParent.FirstName;

        }

        public async void Nextpage()
        {

            // IsBusy stops a second tap from starting a parallel navigation while the first one is
            // still running.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                await App.NavigateToRootWithLoading(new PHomePage(), false);
            }
            catch (Exception ex)
            {

                // Errors are shown through ExceptionsMsgs, and IsBusy is still reset afterwards,
                // so the command stays usable.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            IsBusy = false;
        }

        Command showInstructionCommand;
        public ICommand ShowInstructionCommand
        {
            get
            {
                // Created once on first read and reused, unlike GoHelp and HomePage, which build a
                // new Command on every read.
                if (showInstructionCommand == null)
                {
                    showInstructionCommand = new Command(ShowInstruction);
                }
                return showInstructionCommand;
            }
        }
        private async void ShowInstruction()
        {
            if (StaticList.IsParentDevice)
            {
                await NavigateToPopupPage(new PChooseParentDevicePopup());
            }
            else
            {
               await NavigateToPopupPage(new PChooseChildDevicePopup());
            }
        }

        Command copyQRCodeCommand;
        public ICommand CopyQRCodeCommand
        {
            get
            {
                if (copyQRCodeCommand == null)
                {
                    copyQRCodeCommand = new Command(CopyQRCode);
                }
                return copyQRCodeCommand;
            }
        }
        private async void CopyQRCode()
        {
            // The visibility flag is set before the clipboard write and is not reset by this
            // method.
            IsVisibleCopyQRCode = true;
            await Clipboard.SetTextAsync(StringActivationCode);
        }

    }
}
