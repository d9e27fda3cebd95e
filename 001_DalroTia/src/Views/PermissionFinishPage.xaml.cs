/*
 * Xamarin.Forms page whose button click makes a new CHomeMainPage the navigation root through
 * App.NavigateToRootWithLoading.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermissionFinishPage : ContentPage
    {
        public PermissionFinishPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Async void fits the event signature, so no caller awaits this handler.
        /// </summary>
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            await App.NavigateToRootWithLoading(new CHomeMainPage(), false);
        }
    }
}
