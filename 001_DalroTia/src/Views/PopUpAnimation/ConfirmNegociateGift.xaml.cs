/*
 * Shows a popup page whose binding context is a PhotoPopUpViewModel built from the caller's
 * single-button flag and its confirm, cancel and ok commands, gathered into one PopupLoaded.
 */
using DalroTia.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmNegociateGift : PopupPage
    {
        public ConfirmNegociateGift(bool isSingleButton, Command confirmCommand, Command cancelCommand, Command okCommand)
        {
            try
            {
                InitializeComponent();

                PopupLoaded data = new PopupLoaded()
                {
                    IsSingleButton = isSingleButton,
                    ConfirmCommand = confirmCommand,
                    CancelCommand = cancelCommand,
                    OkCommand = okCommand
                };

                // If any earlier step throws, the empty catch below swallows the exception and the
                // page is left without this binding context.
                BindingContext = new PhotoPopUpViewModel(data);
            }
            catch (Exception)
            {

            }
        }
    }
}
