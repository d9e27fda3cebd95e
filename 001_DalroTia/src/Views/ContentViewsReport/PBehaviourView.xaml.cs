/*
 * Code-behind for a Xamarin.Forms view whose layout is compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PBehaviourView : ContentView
    {
        public PBehaviourView()
        {
            // Builds the XAML-declared elements; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
