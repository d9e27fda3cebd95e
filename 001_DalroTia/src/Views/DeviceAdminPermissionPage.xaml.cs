using System;
using DalroTia.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceAdminPermissionPage : ContentView
    {
        public DeviceAdminPermissionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clicked handler of the settings button; the platform's IBlockApplications opens the
        /// system screen and brings the app back once the permission is granted.
        /// </summary>
        void DeviceAdminPermission(object sender, EventArgs e)
        {
            DependencyService.Get<IBlockApplications>().RequestDeviceAdminPermission();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await App.NavigateToPageWithLoading(new PHelpCenterPage());
        }
    }
}
