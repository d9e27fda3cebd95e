/*
 * Bottom popup menu for the parent side of the app, built from compiled XAML. Each tap handler
 * awaits an animated pop of this popup before it does anything else, except logout, which clears a
 * setting first. It then opens its destination through the App navigation helpers, so the menu is
 * gone before the next screen appears. The handlers are async void, so an exception thrown after
 * an await is not handed back to the XAML event source.
 */
namespace DalroTia.Views.BottomPopup {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class PMenuParentPopup : Rg.Plugins.Popup.Pages.PopupPage {
        public PMenuParentPopup() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Closes the menu without opening anything else.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
        }
        
        private async void Logout_Tapped(object sender, EventArgs e) {
            // The stored parent key is zeroed before either await runs, so it stays cleared even
            // if the pop or the later navigation throws.
            DalroTia.Utils.Settings._codeIdParentKey = 0;
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            // Ends on the parent/child choice page through the root-navigation helper instead of
            // pushing onto the current stack.
            await App.NavigateToRootWithLoading(new ParentChildChoicePage(), false);
        }
        
        private async void Uninstall_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            // Uninstall is opened as a popup, so it uses the popup helper rather than the
            // page-with-loading helper.
            await App.NavigateToPopupPage(new PUninstallPopup());
        }
        
        private async void GoToPremium_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            await App.NavigateToPopupPage(new PPremiumPopup());
        }
        
        private async void Settings_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            await App.NavigateToPageWithLoading(new PAccountPage());
        }
        
        private async void EvaluateMyTrip_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            await App.NavigateToPageWithLoading(new PRatePage());
        }
        
        private async void SensitizeFriend_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            
            // Builds the share payload for the system share sheet: a promotional text, then a
            // title and a store link set on the same request.
            Xamarin.Essentials.ShareTextRequest shareTextRequest = new Xamarin.Essentials.ShareTextRequest() {
                Text = "J’ai découvert un nouveau concept de controle parental 3 en 1, ça va te faciliter ta vie de parent :-)\u00A0GalleTec",
            };
            
            shareTextRequest.Title = "GalleTec";
            shareTextRequest.Uri = "https://play.google.com/store/apps/details?id=com.galletec";
            
            // Opens the platform share sheet after the menu is already closed.
            await Xamarin.Essentials.Share.RequestAsync(shareTextRequest);
        }
        
        private async void FAQ_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            await App.NavigateToPageWithLoading(new PFaqPage());
        }
        
        private async void HelpCenter_Tapped(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            // The help center is shown through the popup helper, unlike the FAQ and settings
            // pages.
            await App.NavigateToPopupPage(new PHelpCenterPage());
        }
        
        private async void MyFamily_Tapped(object sender, EventArgs e) {
            // Only closes the menu; no destination is opened here.
            await Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
        }
    }
}
