/*
 * Popup page that closes itself when tapped and, when a radio button becomes selected, asks the
 * platform's IBlockApplications implementation to delete a package.
 */
namespace DalroTia.Views.BottomPopup
{
    using DalroTia.Interfaces;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Pages;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.PancakeView;
    using Xamarin.Forms.Xaml;
    using Rg.Plugins.Popup.Extensions;
    using Rg.Plugins.Popup.Animations.Base;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PUninstallPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PUninstallPopup()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Removes this page from the popup navigation stack.
            await Navigation.PopPopupAsync();
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged also fires on uncheck, so returning here makes deletion run only on
            // selection.
            if (!e.Value)
                return;
            var s = Convert.ToString((sender as RadioButton).Value);
            // Resolved through DependencyService and called without arguments.
            DependencyService.Get<IBlockApplications>().DeletePackage();
        }
    }
}
