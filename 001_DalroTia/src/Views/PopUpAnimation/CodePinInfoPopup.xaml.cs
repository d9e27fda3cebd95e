/*
 * Popup page whose close handler dismisses the whole popup stack, not just this page.
 */
using System;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodePinInfoPopup : PopupPage
    {
       
        public CodePinInfoPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has an event handler signature, so it returns void and no caller awaits it.
        /// </summary>
        private async void ClosePopup(object sender, EventArgs e)
        {
            // Passing true animates the dismissal; any other open popups are removed as well.
            await PopupNavigation.Instance.PopAllAsync(true);
        }
      
        
    }
}
