/*
 * A Xamarin.Forms view whose handlers pass a battery-optimization permission request to the
 * platform's IBlockApplications service and open the help center page through App's loading
 * navigation.
 */
using System;
using DalroTia.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatteryOptimizationPermissionPage : ContentView
    {
        public BatteryOptimizationPermissionPage()
        {
            InitializeComponent();
        }

        private void BatteryOptimizationPermession(object sender, EventArgs e)
        {
            // The service is looked up on each call, so each platform project must register an
            // implementation.
            DependencyService.Get<IBlockApplications>().RequestBatteryPermession();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await App.NavigateToPageWithLoading(new PHelpCenterPage());
        }
    }
}
