/*
 * Hosts a gift page from compiled XAML that announces itself through MessagingCenter each time it
 * appears, and on a hardware back press announces both itself and the home page before default
 * back handling runs.
 */
using FFImageLoading.Svg.Forms;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Label = Xamarin.Forms.Label;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CGiftPage : ContentPage
    {
        public CGiftPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sends with sender type string, so only subscribers registered for string senders and
            // this message name receive it.
            MessagingCenter.Send<string>("CGiftPage", "CGiftPage");
        }
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send<string>("CGiftPage", "CGiftPage");
            // Both messages go out before base handling, so subscribers see them even when
            // navigation proceeds.
            MessagingCenter.Send<string>("CHomePage", "CHomePage");
            return base.OnBackButtonPressed();
        }
    }
}
