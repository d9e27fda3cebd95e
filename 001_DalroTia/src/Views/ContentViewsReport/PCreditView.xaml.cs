using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PCreditView : ContentView
    {
        public PCreditView()
        {
            // Also sets BindingContext to ReportComportementViewModel from the ParentModelLocator
            // resource, which must already be defined.
            InitializeComponent();
        }
    }
}
