using DalroTia.ViewModels;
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
            // Each planet card is built in code by the nested GalaxyItemTemplate.
            Carousel.ItemTemplate = new DataTemplate(new GalaxyItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);

            // Sender is the string itself and the message name is "CGlobalEraViewModel";
            // subscribers must use Subscribe<string> with that exact name.
            MessagingCenter.Send<string>("From CGlobalEraPage", "CGlobalEraViewModel");
        }

        private sealed partial class GalaxyItemTemplate
        {
            // Elements whose resources are searched for converters before the application's.
            internal object[] parentValues;
        }
    }
}
