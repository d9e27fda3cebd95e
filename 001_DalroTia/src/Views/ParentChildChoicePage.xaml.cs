/*
 * Lets the user choose between a parent flow and a child flow: the parent path opens
 * PCreateLoginAccountPage, and the child path goes to CHomeMainPage, PermissionStartPage or
 * CScanQrPage, depending on a stored setting and a permission check.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalroTia.Interfaces;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentChildChoicePage : ContentPage
    {
        public ParentChildChoicePage()
        {
            InitializeComponent();
        }

        public async void ParentApp(object sender, System.EventArgs e)
        {
            await App.NavigateToPageWithLoading(new PCreateLoginAccountPage());
        }

        public async void ChildApp(object sender, System.EventArgs e)
        {
            // A nonzero _childIdKey replaces the navigation root. Zero opens the QR scan page
            // instead.
            if (Utils.Settings._childIdKey != 0)
            {
                // When CheckAllPermessions returns true, CHomeMainPage becomes root. Otherwise
                // PermissionStartPage does.
                if (DependencyService.Get<IBlockApplications>().CheckAllPermessions())
                {
                    await App.NavigateToRootWithLoading(new CHomeMainPage(), false);
                }
                else
                {
                    await App.NavigateToRootWithLoading(new Views.PermissionStartPage(), false);
                }
            }
            else
            {
                try
                {
                    // Unlike the other child branches, this page is pushed rather than made root.
                    await App.NavigateToPageWithLoading(new CScanQrPage());
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
