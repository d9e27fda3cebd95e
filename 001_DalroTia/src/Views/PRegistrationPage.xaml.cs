/*
 * Code-behind for a registration page that returns to the previous page on the navigation stack
 * when its tap handler runs.
 */
namespace DalroTia.Views
{
    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PRegistrationPage : ContentPage
    {
        public PRegistrationPage()
        {
            this.InitializeComponent();
        }

        private async void ReturnConnexion_Tapped(System.Object sender, System.EventArgs e)
        {
            // Popping removes this page from the stack, so the page beneath it is shown again.
            await Navigation.PopAsync();
        }
    }
}
