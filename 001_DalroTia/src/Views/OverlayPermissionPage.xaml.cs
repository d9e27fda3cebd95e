using System;
using DalroTia.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverlayPermissionPage : ContentView
    {
        public OverlayPermissionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clicked handler of the settings button; the platform's IBlockApplications opens the
        /// system screen and brings the app back once the permission is granted.
        /// </summary>
        void OverlayPermession(object sender, EventArgs e)
        {
            DependencyService.Get<IBlockApplications>().RequestOverlayPermession();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await App.NavigateToPageWithLoading(new PHelpCenterPage());
        }
    }
}
