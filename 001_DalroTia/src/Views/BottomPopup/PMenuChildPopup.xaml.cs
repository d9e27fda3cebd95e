/*
 * A bottom popup of actions for the child held in StaticList.ChildItemClicked, which must be set
 * before the popup is shown because the child is read from shared static state rather than passed
 * in. Most handlers close this popup and then open another page or popup. Handlers that check the
 * child's Id skip the follow-up navigation when Id is 0.
 */
using DalroTia.Interfaces;
using DalroTia.Utils;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PMenuChildPopup : PopupPage
    {
        /// <summary>
        /// Re-read from the shared selection whenever the binding evaluates it.
        /// </summary>
        public string ChildPhoto => StaticList.ChildItemClicked.Photo;
        
        public PMenuChildPopup()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML resolve ChildPhoto.
            BindingContext = this;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        private async void EditProfile_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
            if (StaticList.ChildItemClicked.Id != 0)
            {
                await App.NavigateToPageWithLoading(new PEditChildPage());
            }
        }
        private async void OfferCredit_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
            if (StaticList.ChildItemClicked.Id != 0)
            {
                await App.NavigateToPopupPage(new PAddCreditPopup());
            }
        }

        /// <summary>
        /// Unlike edit and credit, the popup stays open when Id is 0, because closing happens
        /// inside the check.
        /// </summary>
        private async void ManagementTime_Tapped(object sender, EventArgs e)
        {
            if (StaticList.ChildItemClicked.Id != 0)
            {
                await Navigation.PopPopupAsync();
                await App.NavigateToPageWithLoading(new PTimeConfigPage());
            }
        }
        private async void ConfigureAnotherDevice_Tapped(object sender, EventArgs e)
        {
            if (StaticList.ChildItemClicked.Id != 0)
            {
                await Navigation.PopPopupAsync();
                // These flags and the child's activation code are written to shared StaticList
                // state before the next page is created.
                StaticList.IsParentDevice = true;
                StaticList.NavigationFromHome = true;
                StaticList.QrCodeChild = StaticList.ChildItemClicked.ActivationCode;
                await App.NavigateToPageWithLoading(new PAddChildChooseDevicePage());
            }
        }

        private async void DeleteProfile_Tapped(object sender, EventArgs e)
        {
            // There is no Id check here, so the delete popup opens even when Id is 0.
            await Navigation.PopPopupAsync();
            await App.NavigateToPopupPage(new PDeleteProfilePopup());
        }

        private async void SwitchToChild_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
            if (StaticList.ChildItemClicked.Id!=0)
            {
                StaticList.NavigateFromResult = false;
                // The child id is stored in Settings before the new root page is chosen.
                Settings._childIdKey = StaticList.ChildItemClicked.Id;
                // The platform service decides the root: the child home page if it reports every
                // permission granted, the permission start page otherwise.
                if (DependencyService.Get<IBlockApplications>().CheckAllPermessions())
                {
                    await App.NavigateToRootWithLoading(new CHomeMainPage(), false);
                }
                else
                {
                    await App.NavigateToRootWithLoading(new PermissionStartPage(), false);
                }
            }
        }
    }
}
