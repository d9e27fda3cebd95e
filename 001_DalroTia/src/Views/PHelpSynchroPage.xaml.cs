using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    /// <summary>
    /// Steps to link a child's device with the activation code.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PHelpSynchroPage : ContentPage
    {
        public PHelpSynchroPage()
        {
            InitializeComponent();
        }

        private async void Return_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
