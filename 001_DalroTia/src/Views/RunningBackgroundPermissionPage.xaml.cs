/*
 * Content view whose two event handlers hand off work: one resolves the platform's
 * IBlockApplications service through DependencyService to request permission to run in the
 * background, the other opens the help center page through App's loading navigation.
 */
using DalroTia.Interfaces;
using DalroTia.Services;
using DalroTia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunningBackgroundPermissionPage : ContentView
    {

        public RunningBackgroundPermissionPage()
        {
            InitializeComponent();
        }

        public async void RunningBackgroundPermission(object sender, EventArgs e)
        {
            DependencyService.Get<IBlockApplications>().RequestRunningBackgroundPermession();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Awaited so that the handler finishes only after the navigation helper completes.
            await App.NavigateToPageWithLoading(new PHelpCenterPage());
        }
    }
}
