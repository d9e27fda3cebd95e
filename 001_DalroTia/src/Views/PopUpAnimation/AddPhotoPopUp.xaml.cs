/*
 * Shows a popup page whose view model is built from a settings object holding the single-button
 * flag and the three commands passed in. A close handler removes every open popup from the main
 * page's navigation.
 */
using DalroTia.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPhotoPopUp : PopupPage
    {
        public AddPhotoPopUp(bool isSingleButton, Command confirmCommand, Command cancelCommand, Command okCommand)
        {
            try
            {
                InitializeComponent();
                var loadPopup = new PopupLoaded()
                {
                    IsSingleButton = isSingleButton
                    ,
                    ConfirmCommand = confirmCommand
                    ,
                    CancelCommand = cancelCommand
                    ,
                    OkCommand = okCommand
                };
                // Bindings on this page resolve against this view model, which gets the flag and
                // commands only through loadPopup.
                BindingContext = new PhotoPopUpViewModel(loadPopup);
              
            }
            catch (Exception ex)
            {
              
            }
        }
       
        /// <summary>
        /// This is async void so it can serve as an event handler; it closes all open popups, not
        /// only this one.
        /// </summary>
        public async void ClosePopup(object sender, EventArgs e)
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAllPopupAsync();
            }
            catch (Exception ex)
            {
                
            }
        }
       
    }
}
