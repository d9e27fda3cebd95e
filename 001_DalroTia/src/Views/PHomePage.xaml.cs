/*
 * A Xamarin.Forms page that builds its compiled XAML, then broadcasts a MessagingCenter message
 * announcing itself, and leaves back-button handling to the platform.
 */
using Plugin.FirebasePushNotification;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xam.Plugin;
using Newtonsoft.Json;
using DalroTia.ViewModels;
using DalroTia.Models;
using Xamarin.CommunityToolkit.Extensions;
using Plugin.Settings;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.UI.Views;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.PancakeView;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PHomePage : ContentPage
    {

        public Xam.Plugin.PopupMenu Popup;

        public PHomePage()
        {
            InitializeComponent();
            // Subscribers to the "PHomePage" message with a string sender receive "Parent Home
            // Page" as the sender argument.
            MessagingCenter.Send<string>("Parent Home Page", "PHomePage");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the default back navigation proceed; true would swallow the
            // press.
            return false;
        }
    }

}
