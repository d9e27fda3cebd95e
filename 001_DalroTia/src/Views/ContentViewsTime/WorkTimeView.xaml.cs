using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsTime
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkTimeView : ContentView
    {
        public WorkTimeView()
        {
            // Also sets BindingContext from the ParentModelLocator resource, so read it only after
            // this.
            InitializeComponent();
        }
    }
}
