using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsTime
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunTimeView : ContentView
    {
        public FunTimeView()
        {
            // ParentModelLocator and inverter must be application resources before this runs.
            InitializeComponent ();
        }
    }
}
