using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsTime
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunTimeView : ContentView
    {
        public FunTimeView()
        {
            // inverter must be an application resource before this runs; the view model is
            // inherited from the hosting page.
            InitializeComponent ();
        }
    }
}
