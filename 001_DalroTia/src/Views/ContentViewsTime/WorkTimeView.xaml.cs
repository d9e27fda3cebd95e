using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsTime
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkTimeView : ContentView
    {
        public WorkTimeView()
        {
            // The view model is inherited from the hosting page.
            InitializeComponent();
        }
    }
}
