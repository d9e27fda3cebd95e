using DalroTia.Database;
using DalroTia.Models;
using DalroTia.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PHomePage : ContentPage
    {
        public PHomePage()
        {
            InitializeComponent();
            // Each page instance creates its own view model, which the bindings in the markup
            // resolve against.
            this.BindingContext = new PHomePageViewModel();
        }
    }
}
