using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsTime
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BedTimeView : ContentView
    {
        public BedTimeView()
        {
            // Loads the XAML, so the inverter resource must already be reachable; the view model is
            // inherited from the hosting page.
            InitializeComponent();
        }
    }
}
