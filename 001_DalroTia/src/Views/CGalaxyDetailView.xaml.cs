using DalroTia.ViewModels;
using DalroTia_Pages_;
using Microcharts;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CGalaxyDetailView : ContentPage
    {

        public CGalaxyDetailView()
        {
            // Must run first so XAML elements exist before anything reacts to the message.
            InitializeComponent();

            // Sender is the string itself and the message name is "CGlobalEraViewModel";
            // subscribers must use Subscribe<string> with that exact name.
            MessagingCenter.Send<string>("From CGlobalEraPage", "CGlobalEraViewModel");
        }
     
    }
}
