/*
 * Xamarin Forms view that asks the platform usage-data permission service when its handler fires,
 * and opens the help center page behind a loading indicator when tapped.
 */
using System;
using DalroTia.Interfaces;
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageDataPermissionPage : ContentView
    {
        public UsageDataPermissionPage()
        {
            InitializeComponent();
        }

        public async void UsageDataPermession(object sender, EventArgs e)
        {
            // The implementation is looked up through DependencyService on each call.
            DependencyService.Get<IBlockApplications>().RequestUsagePermession();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            await App.NavigateToPageWithLoading(new PHelpCenterPage());
        }
    }
}
