/*
 * Permission prompt view whose click handler asks the registered IBlockApplications service for
 * accessibility permission, while its tap handler opens the help center page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessibilityPermissionPage : ContentView
    {
        public AccessibilityPermissionPage()
        {
            InitializeComponent();
        }

        void AccessibilityServiceClicked(object sender, EventArgs e)
        {
            // The service is looked up through DependencyService on every click.
            DependencyService.Get<Interfaces.IBlockApplications>().RequestAccessibilityPermission();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The handler is async void to match the event signature.
            await App.NavigateToPageWithLoading(new PHelpCenterPage());
        }
    }
}
