using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsTime
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BedTimeView : ContentView
    {
        public BedTimeView()
        {
            // Loads the XAML, so the ParentModelLocator and inverter resources must already be
            // reachable.
            InitializeComponent();
        }
    }
}
